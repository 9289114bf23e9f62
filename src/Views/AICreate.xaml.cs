/*
 * Code-behind for a page whose constructor only builds its XAML-defined content; the shown class
 * adds no fields and no handlers.
 */
using System.Windows;
using System.Windows.Controls;
using HandyControl.Controls;
using Microsoft.Win32;
using daltelor.Api;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;
using daltelor.Utils;
using System.Windows.Threading;

using daltelor.ViewModels;
using daltelor.Models;


namespace daltelor.Views
{
	public partial class AICreate : Page
	{

		public AICreate()
		{
			InitializeComponent();
		}
	}
}
