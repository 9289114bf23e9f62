/*
 * Lets the user turn a local PDF, Word or text file into a presentation, in one of two modes kept
 * in the static field type. In mode "0" the file is picked, a template is chosen, and CreatPptTask
 * uploads the file and submits a background task. In mode "1" SummaryGeneration uploads the file
 * and starts a streamed outline request whose chunks arrive through ReceiveChunk. The user can
 * then edit the outline and send it back in ChoosePPTTemplate, pick a template, and PPTDetails
 * opens the result page in the WebView. The handlers share filePath, outlineId, templateId and
 * mainIdea, and six panels whose Visibility values are switched together to show one step at a
 * time.
 */
using Microsoft.Web.WebView2.Core;
using Microsoft.Win32;
using Newtonsoft.Json.Linq;
using System.Collections.ObjectModel;
using System.IO;
using System.Net.Http;
using System.Net.Http.Headers;
using System.Text;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using System.Windows.Threading;

using HttpClient = System.Net.Http.HttpClient;
using UserControl = System.Windows.Controls.UserControl;

namespace daltelor.Views.Ppt
{
	/// <summary>
	/// DocumentPpt.xaml 的交互逻辑
	/// </summary>
	public partial class DocumentPpt : UserControl
	{
		/// <summary>
		/// Full path of the chosen file; an empty string means no file is selected, and
		/// MatchDocuments and SummaryGeneration refuse to go on in that case.
		/// </summary>
		string filePath = "";
		string mainIdea = "";
		string outlineId = "";
		string templateId = "";
		string Cover = "";
		/// <summary>
		/// Static, so the chosen mode is shared by every instance; "0" is the template-and-task
		/// mode and any other value takes the outline branches.
		/// </summary>
		public static string type = "0";
		/// <summary>
		/// Sent as the "language" field in mode "0" only; the language radio buttons set it to
		/// "zh_hans" or "en".
		/// </summary>
		public static string language = "zh_hans";
		/// <summary>
		/// True from the first successful chunk of an outline stream until a "terminate" chunk or
		/// an error code arrives; while set, Back, ChoosePPTTemplate and the mode "1" creation step
		/// refuse to run.
		/// </summary>
		bool pptOutlineCreating = false;
		/// <summary>
		/// Stops CreatPptTask in mode "0" from submitting twice while a request is in flight;
		/// MatchDocuments and every failure path clear it.
		/// </summary>
		bool preCreating = false;
		bool outlineResult = true;
		/// <summary>
		/// Resolved once, at construction, to the first open MainWindow; it drives the loading
		/// overlays, login, VIP and navigation calls.
		/// </summary>
		MainWindow _mainWindow = Application.Current.Windows.Cast<Window>().FirstOrDefault(window => window is MainWindow) as MainWindow;
		/// <summary>
		/// Static outline list, replaced by a new collection in every constructor; streamed nodes
		/// are appended to it and ChoosePPTTemplate reads it back.
		/// </summary>
		public static ObservableCollection<Models.Ppt.PptOutlineModel> pptOutlineModelList = null;
		/// <summary>
		/// Holds the results of the template name search and is bound to beFiltTemplateList.
		/// </summary>
		public ObservableCollection<Models.Ppt.PptTemplateModel> searchTemplateDatas { get; set; } = new ObservableCollection<Models.Ppt.PptTemplateModel>();
		public DocumentPpt()
		{
			InitializeComponent();
			DataContext = new ViewModels.Ppt.PptDocumentViewModel();

			pptOutlineModelList = new();
			webView.WebMessageReceived += WebView_WebMessageReceived;
			// ReceiveChunk is attached here and is never detached in this class, so it runs for
			// every PptEvent2 raised after construction.
			Api.NewRequest.PptEvent2 += ReceiveChunk;
			Loaded += CreateDocument_Loaded;
		}

		/// <summary>
		/// Each load resets the view to the empty file picker and clears the selected file and the
		/// streaming flag.
		/// </summary>
		private void CreateDocument_Loaded(object sender, RoutedEventArgs e)
		{
			PPTPreSelect.Visibility = Visibility.Visible;
			preSelect.Visibility = Visibility.Visible;
			selected.Visibility = Visibility.Collapsed;
			PPTOutline.Visibility = Visibility.Collapsed;
			PPTTemplate.Visibility = Visibility.Collapsed;
			PPTResult.Visibility = Visibility.Collapsed;

			filePath = string.Empty;
			pptOutlineCreating = false;
		}

		/// <summary>
		/// Accepts a single dragged file; on success it shows the file name and a cover image for
		/// its kind and records the path in filePath.
		/// </summary>
		private void Drop(object sender, DragEventArgs e)
		{
			if (e.Data.GetDataPresent(DataFormats.FileDrop))
			{
				var filePaths = (string[])e.Data.GetData(DataFormats.FileDrop);

				if (filePaths.Length > 1)
				{
					MessageBox.Show("单次仅支持选择一个文件！");
				}
				else
				{
					var item = filePaths[0];
					string suffixName = System.IO.Path.GetExtension(System.IO.Path.GetFileName(item));
					// The comparison is exact and case-sensitive, so ".PDF" is refused just like
					// an unsupported type.
					if (suffixName != ".pdf" && suffixName != ".doc" && suffixName != ".docx" && suffixName != ".txt")
					{
						MessageBox.Show("不支持的文件类型！");
						return;
					}
					// The value is compared with 5, which the error message treats as megabytes.
					int mediaSize = Utils.MediaInfo.GetMediaSize(item);
					if (mediaSize > 5)
					{
						MessageBox.Show("文件大小不支持超过5MB");
						return;
					}
					if (System.IO.File.Exists(item))
					{
						if (suffixName == ".pdf")
						{
							string name = Path.GetFileName(item);
							fileName.Text = name;
							cover.Source = new BitmapImage(new Uri("/Assets/Images/Ppt/pdfCover.png", UriKind.RelativeOrAbsolute));
						}
						else if (suffixName == ".doc" || suffixName == ".docx")
						{
							string name = Path.GetFileName(item);
							fileName.Text = name;
							cover.Source = new BitmapImage(new Uri("/Assets/Images/Ppt/wordCover.png", UriKind.RelativeOrAbsolute));
						}
						else if (suffixName == ".txt")
						{
							string name = Path.GetFileName(item);
							fileName.Text = name;
							cover.Source = new BitmapImage(new Uri("/Assets/Images/Ppt/txtCover.png", UriKind.Relative));
						}
						// Shows the selected-file view inside the picker panel and hides every
						// later step.
						PPTPreSelect.Visibility = Visibility.Visible;
						preSelect.Visibility = Visibility.Collapsed;
						selected.Visibility = Visibility.Visible;
						PPTOutline.Visibility = Visibility.Collapsed;
						PPTTemplate.Visibility = Visibility.Collapsed;
						PPTResult.Visibility = Visibility.Collapsed;
						filePath = item;
					}
				}
			}
		}
		/// <summary>
		/// Same result as Drop, but the path comes from a single-choice file dialog whose filter
		/// limits it to the four extensions.
		/// </summary>
		private void Select(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			OpenFileDialog openFileDialog = new OpenFileDialog();
			openFileDialog.RestoreDirectory = true;
			openFileDialog.Multiselect = false;
			openFileDialog.Filter = "文件|*.pdf;*.doc;*.docx;*.txt;";
			openFileDialog.Title = "AiPPT-选择文件";
			string item;
			// ShowDialog returns a nullable bool; a cancelled dialog returns false, so the method
			// ends here.
			if ((bool)openFileDialog.ShowDialog())
			{
				item = openFileDialog.FileName;
			}
			else
			{
				return;
			}
			if (System.IO.File.Exists(item))
			{
				int mediaSize = Utils.MediaInfo.GetMediaSize(item);
				string suffixName = System.IO.Path.GetExtension(System.IO.Path.GetFileName(item));
				if (mediaSize > 5)
				{
					MessageBox.Show("文件大小不支持超过5MB");
					return;
				}
				if (suffixName == ".pdf")
				{
					string name = Path.GetFileName(item);
					fileName.Text = name;
					cover.Source = new BitmapImage(new Uri("/Assets/Images/Ppt/pdfCover.png", UriKind.RelativeOrAbsolute));
				}
				else if (suffixName == ".doc" || suffixName == ".docx")
				{
					string name = Path.GetFileName(item);
					fileName.Text = name;
					cover.Source = new BitmapImage(new Uri("/Assets/Images/Ppt/wordCover.png", UriKind.RelativeOrAbsolute));
				}
				else if (suffixName == ".txt")
				{
					string name = Path.GetFileName(item);
					fileName.Text = name;
					cover.Source = new BitmapImage(new Uri("/Assets/Images/Ppt/txtCover.png", UriKind.Relative));
				}
				PPTPreSelect.Visibility = Visibility.Visible;
				preSelect.Visibility = Visibility.Collapsed;
				selected.Visibility = Visibility.Visible;
				PPTOutline.Visibility = Visibility.Collapsed;
				PPTTemplate.Visibility = Visibility.Collapsed;
				PPTResult.Visibility = Visibility.Collapsed;
				filePath = item;
			}
		}
		/// <summary>
		/// 进入模版选择
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void MatchDocuments(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			// Mode "0" step from file to template choice: asks for a login when no user id is
			// stored, otherwise needs a file and clears preCreating so CreatPptTask may submit
			// again.
			_mainWindow.ShowLoading();
			if (Utils.UserInfo.GetSettingString("userid") == "")
			{
				_mainWindow.CloseLoading();
				_mainWindow.ClickLogin(null, null);
			}
			else
			{
				if (filePath == "")
				{
					_mainWindow.CloseLoading();
					MessageBox.Show("请选择文件！");
					return;
				}

				PPTPreSelect.Visibility = Visibility.Collapsed;
				preSelect.Visibility = Visibility.Collapsed;
				selected.Visibility = Visibility.Collapsed;
				PPTOutline.Visibility = Visibility.Collapsed;
				PPTTemplate.Visibility = Visibility.Visible;
				PPTResult.Visibility = Visibility.Collapsed;
				preCreating = false;
				_mainWindow.CloseLoading();
			}
		}

		/// <summary>
		/// 智能总结
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		bool isSummaryGenerating = false;
		/// <summary>
		/// Mode "1" start: uploads the file and opens the outline stream; isSummaryGenerating drops
		/// repeated clicks until the stream call returns or a guard exits early.
		/// </summary>
		private async void SummaryGeneration(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (isSummaryGenerating) return;
			isSummaryGenerating = true;
			_mainWindow.ShowLoading();
			if (Utils.UserInfo.GetSettingString("userid") == "")
			{
				_mainWindow.CloseLoading();
				isSummaryGenerating = false;
				_mainWindow.ClickLogin(null, null);
				return;
			}
			else
			{
				if (filePath == "")
				{
					_mainWindow.CloseLoading();
					isSummaryGenerating = false;
					MessageBox.Show("请选择文件！");
					return;
				}
				DateTime dt = DateTime.Now;
				string suffixName = System.IO.Path.GetExtension(System.IO.Path.GetFileName(filePath));
				// Whole seconds since the Unix epoch; it names the upload, so a value of 12345
				// with ".pdf" gives "12345.pdf".
				var dateTime = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;

				string fileName = dateTime.ToString() + suffixName.ToString();
				Uri uri;
				try
				{
					// The object key is built from the local date, the user id joined directly to
					// the same seconds value, and the new file name, so two uploads in the same
					// second by one user share a key.
					uri = Utils.AliyunOssUtil.upload($"web2/music/{dt.Year.ToString()}/{dt.Month.ToString()}/{dt.Day.ToString()}/" + Common.APP.UserId + dateTime.ToString() + $"/{fileName}", filePath);
				}
				catch (Exception ex)
				{
					// The text being matched is the Chinese phrase for a file in use by another
					// process, so the user is asked to close the file.
					if (ex.Message.Contains("另一进程使用"))
					{
						_mainWindow.CloseLoading();
						isSummaryGenerating = false;
						MessageBox.Show("请关闭文件再上传");
						return;
					}
					else
					{
						_mainWindow.CloseLoading();
						isSummaryGenerating = false;
						MessageBox.Show(ex.Message);
						return;
					}
				}
				JObject param = new JObject();
				// The content wraps the generated name and the returned URL with its query string
				// cut at the first "?".
				param.Add("content", "<file>" + fileName + "</file><url>" + uri.ToString().Split('?')[0] + "</url>");
				JArray plugins = new JArray();
				plugins.Add("ChatFile");
				param.Add("plugins", plugins);
				param.Add("needtree", false);
				// Clearing here empties the bound outline before the new stream starts filling it
				// through ReceiveChunk.
				pptOutlineModelList.Clear();
				// Results do not come back from this call; each chunk is delivered to
				// ReceiveChunk, and the guard flag is cleared only once the call completes.
				await Api.NewRequestApi.outlinePluginStream(param, "ppt2");
				isSummaryGenerating = false;
			}
		}

		//界面反馈
		private void ReceiveChunk(JObject result)
		{
			// Code 420 is a usage-limit reply: when its message says the quota is used up and the
			// user is not VIP, the VIP page opens instead of a message box.
			if (result["code"].ToString() == "420")
			{
				_mainWindow.CloseLoading();
				string message = result["message"].ToString();
				if (message.Contains("次数已用完") && Utils.UserInfo.GetSettingString("vipstatus") != "1")
				{
					_mainWindow.ClickVip(null, null);
				}
				else
				{
					MessageBox.Show(message);
				}
				pptOutlineCreating = false;
				outlineResult = false;
				return;
			}
			// Code 417 lists rejected words in data.illegalTexts; they are joined with two spaces
			// each, so ["a","b"] shows "a  b  ".
			if (result["code"].ToString() == "417")
			{
				string text = "";
				var array = (JArray)result["data"]["illegalTexts"];
				for (int i = 0; i < array.Count; i++)
				{
					text += array[i].ToString() + "  ";
				}
				MessageBox.Show("文本包含敏感词:" + text);
				_mainWindow.CloseLoading();
				pptOutlineCreating = false;
				outlineResult = false;
				return;
			}
			// Any other code except "200" ends the stream state and shows the server message.
			if (result["code"].ToString() != "200")
			{
				_mainWindow.CloseLoading();
				pptOutlineCreating = false;
				outlineResult = false;
				string message = result["message"].ToString();
				MessageBox.Show(message);
				return;
			}
			try
			{
				// In mode "0" a successful chunk only switches to the outline panel; chunk
				// contents are read in the other branch.
				if (type == "0")
				{
					pptOutlineCreating = true;
					PPTPreSelect.Visibility = Visibility.Collapsed;
					preSelect.Visibility = Visibility.Collapsed;
					selected.Visibility = Visibility.Collapsed;
					PPTOutline.Visibility = Visibility.Visible;
					PPTTemplate.Visibility = Visibility.Collapsed;
					PPTResult.Visibility = Visibility.Collapsed;
					_mainWindow.CloseLoading();

				}
				else
				{
					pptOutlineCreating = true;
					PPTPreSelect.Visibility = Visibility.Collapsed;
					preSelect.Visibility = Visibility.Collapsed;
					selected.Visibility = Visibility.Collapsed;
					PPTOutline.Visibility = Visibility.Visible;
					PPTTemplate.Visibility = Visibility.Collapsed;
					PPTResult.Visibility = Visibility.Collapsed;
					_mainWindow.CloseLoading();
					// The chunk kind decides the action: "id" stores the outline id later sent to
					// editOutline and PPTDetails, "stream" appends one node, "terminate" ends
					// streaming.
					string _type = result["type"].ToString();
					if (_type == "id")
					{
						outlineId = result["data"].ToString();
					}
					else if (_type == "stream")
					{
						string level = result["data"]["level"].ToString();
						string text = result["data"]["text"].ToString();

						pptOutlineModelList.Add(new Models.Ppt.PptOutlineModel(text, level));
						// The ItemsSource is set again on every chunk, and the scroll offset is
						// moved down by one viewport height so new nodes stay in view.
						PPTOutlineStreamList.ItemsSource = pptOutlineModelList;
						PPTOutlineStreamScrollViewer.ScrollToVerticalOffset(PPTOutlineStreamScrollViewer.ActualHeight + PPTOutlineStreamScrollViewer.VerticalOffset);
					}
					else if (_type == "terminate")
					{
						pptOutlineCreating = false;
					}
				}
			}
			catch (Exception e)
			{
				_mainWindow.CloseLoading();
				MessageBox.Show(e.Message);
			}
		}

		/// <summary>
		/// Regenerates the outline from the same file; it is refused while a stream is still
		/// running.
		/// </summary>
		private void Back(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (pptOutlineCreating)
			{
				MessageBox.Show("生成中,请稍等...");
				return;
			}
			outlineResult = true;

			SummaryGeneration(null, null);
		}

		/// <summary>
		/// Final creation step; mode "0" submits a background task from the uploaded file, any
		/// other mode opens the outline-based result page.
		/// </summary>
		private async void CreatPptTask(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (type == "0")
			{
				// A repeated click only closes the overlay; preCreating stays set so the running
				// request is not doubled.
				if (preCreating)
				{
					_mainWindow.CloseLoading();
					return;
				}
				preCreating = true;
				_mainWindow.ShowLoading();
				// A template must have been picked through SelectedTemplate before anything is
				// uploaded.
				if (templateId == "")
				{
					_mainWindow.CloseLoading();
					_mainWindow.CloseWebView2Loading();
					preCreating = false;
					MessageBox.Show("请选择模版");
					return;
				}
				DateTime dt = DateTime.Now;
				string suffixName = System.IO.Path.GetExtension(System.IO.Path.GetFileName(filePath));
				var dateTime = (long)(DateTime.UtcNow - new DateTime(1970, 1, 1)).TotalSeconds;

				string fileName = dateTime.ToString() + suffixName.ToString();
				Uri uri;
				try
				{
					uri = Utils.AliyunOssUtil.upload($"web2/music/{dt.Year.ToString()}/{dt.Month.ToString()}/{dt.Day.ToString()}/" + Common.APP.UserId + dateTime.ToString() + $"/{fileName}", filePath);
				}
				catch (Exception ex)
				{
					_mainWindow.CloseLoading();
					preCreating = false;
					if (ex.Message.Contains("另一进程使用"))
					{
						MessageBox.Show("请关闭文件再上传");
						return;
					}
					else
					{
						MessageBox.Show(ex.Message);
						return;
					}
				}
				JObject param = new JObject();
				param.Add("content", "<file>" + fileName + "</file><url>" + uri.ToString().Split('?')[0] + "</url>");
				param.Add("language", language);
				param.Add("templateId", templateId);

				pptOutlineModelList.Clear();
				// The outline list is cleared before this call even though mode "0" never fills
				// it.
				JObject result = await Api.NewRequestApi.submitAsyncPptTask(param);
				// On success the main window moves to its works view and this control returns to
				// the empty picker with no file.
				if (result["code"].ToString() == "200")
				{
					_mainWindow.ToPptWorks();
					_mainWindow.CloseLoading();
					PPTPreSelect.Visibility = Visibility.Visible;
					preSelect.Visibility = Visibility.Visible;
					selected.Visibility = Visibility.Collapsed;
					PPTOutline.Visibility = Visibility.Collapsed;
					PPTTemplate.Visibility = Visibility.Collapsed;
					PPTResult.Visibility = Visibility.Collapsed;

					filePath = "";

					return;
				}
				// Here any message containing the quota word opens the VIP page for non-VIP users,
				// a looser match than the one in ReceiveChunk.
				if (result["code"].ToString() == "420")
				{
					_mainWindow.CloseLoading();
					string message = result["message"].ToString();
					if (message.Contains("次数") && Utils.UserInfo.GetSettingString("vipstatus") != "1")
					{
						_mainWindow.ClickVip(null, null);
					}
					else
					{
						MessageBox.Show(message);
					}
					preCreating = false;
					return;
				}
				if (result["code"].ToString() == "417")
				{
					string text = "";
					var array = (JArray)result["data"]["illegalTexts"];
					for (int i = 0; i < array.Count; i++)
					{
						text += array[i].ToString() + "  ";
					}
					MessageBox.Show("文本包含敏感词:" + text);
					_mainWindow.CloseLoading();
					preCreating = false;
					return;
				}
				if (result["code"].ToString() != "200")
				{
					string message = result["message"].ToString();
					MessageBox.Show(message);
					preCreating = false;
					_mainWindow.CloseLoading();
					return;
				}
			}
			else
			{
				try
				{
					// Mode "1" path; it waits for the outline stream to finish before opening the
					// result page.
					if (pptOutlineCreating)
					{
						MessageBox.Show("生成中,请稍等...");
						return;
					}


					_mainWindow.ShowWebView2Loading();
					if (Utils.UserInfo.GetSettingString("userid") == "")
					{
						_mainWindow.CloseWebView2Loading();
						_mainWindow.ClickLogin(null, null);
						return;
					}

					if (templateId == "")
					{
						_mainWindow.CloseWebView2Loading();
						MessageBox.Show("请选择模版");
						return;
					}
					// Non-VIP users have their stored id, VIP end time and status refreshed from
					// the server so the result page receives the current status.
					if (Utils.UserInfo.GetSettingString("vipstatus") != "1")
					{
						JObject resultDatas = await Api.NewRequestApi.GetUserRight(new JObject());
						if (resultDatas != null)
						{
							Utils.UserInfo.UpdateSettingString("userid", resultDatas["userid"].ToString());
							Utils.UserInfo.UpdateSettingString("vipendtime", resultDatas["vipendtime"].ToString());
							Utils.UserInfo.UpdateSettingString("vipstatus", resultDatas["vipstatus"].ToString());
						}
					}
					PPTDetails();
				}
				catch (Exception ex)
				{
					MessageBox.Show(ex.Message);
				}
			}
		}

		/// <summary>
		/// Steps back from the template panel: to the selected file in mode "0", or to the outline
		/// in the other mode.
		/// </summary>
		private void BackToPPTOutLine(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			if (type == "0")
			{
				PPTPreSelect.Visibility = Visibility.Visible;
				preSelect.Visibility = Visibility.Collapsed;
				selected.Visibility = Visibility.Visible;
				PPTOutline.Visibility = Visibility.Collapsed;
				PPTTemplate.Visibility = Visibility.Collapsed;
				PPTResult.Visibility = Visibility.Collapsed;
			}
			else
			{
				PPTPreSelect.Visibility = Visibility.Collapsed;
				preSelect.Visibility = Visibility.Collapsed;
				selected.Visibility = Visibility.Collapsed;
				PPTOutline.Visibility = Visibility.Visible;
				PPTTemplate.Visibility = Visibility.Collapsed;
				PPTResult.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Rebuilds the edited outline as markdown, sends it with outlineId to editOutline and,
		/// unless the reply is 420 or 417, moves to the template panel.
		/// </summary>
		private async void ChoosePPTTemplate(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{

			if (pptOutlineCreating)
			{
				MessageBox.Show("生成中,请稍等...");
				return;
			}
			string markDownStr = "";
			// Each flag says whether the latest node of that level had a title; a deeper node is
			// written only when every flag above it is true, so children of an empty node are
			// dropped.
			bool level1 = true;
			bool level2 = true;
			bool level3 = true;
			bool level4 = true;
			// Despite its name, false means an empty node was found at level 1, 2 or 3; empty
			// level 4 and 5 nodes are skipped without blocking the request.
			bool isNull = true;
			// Example: nodes 1:"Plan", 2:"Goals", 4:"Cost" give "# Plan\n## Goals\n- Cost\n";
			// nodes 1:"A", 2:"", 3:"x" give "# A\n", skip "x" and stop with the empty-node
			// message.
			foreach (var item in pptOutlineModelList)
			{
				switch (item.level.ToString())
				{
					case "1":
						level1 = true;
						if (item.title.Trim().Length > 0)
						{
							markDownStr += "# " + item.title + "\n";
							// mainIdea ends up as the last non-empty level 1 title and is used as
							// the presentation name and as the WebView action argument.
							mainIdea = item.title;
						}
						else
						{
							level1 = false;
							isNull = false;
						}
						break;
					case "2":
						level2 = true;
						if (level1)
						{
							if (item.title.Trim().Length > 0)
							{
								markDownStr += "## " + item.title + "\n";
							}
							else
							{
								level2 = false;
								isNull = false;
							}
						}
						break;
					case "3":
						level3 = true;
						if (level1 & level2)
						{
							if (item.title.Trim().Length > 0)
							{
								markDownStr += "### " + item.title + "\n";
							}
							else
							{
								level3 = false;
								isNull = false;
							}
						}
						break;
					case "4":
						level4 = true;
						if (level1 & level2 & level3)
						{
							if (item.title.Trim().Length > 0)
							{
								markDownStr += "- " + item.title + "\n";
							}
							else
							{
								level4 = false;
							}
						}
						break;
					case "5":
						// Level 5 titles are written after a single space instead of a markdown
						// marker.
						if (level1 & level2 & level3 & level4)
						{
							if (item.title.Trim().Length > 0)
							{
								markDownStr += " " + item.title + "\n";
							}
						}
						break;
				}
			}
			if (!isNull)
			{
				MessageBox.Show("大纲节点不能为空");
				return;
			}
			_mainWindow.ShowLoading();
			JObject param = new JObject();
			param.Add("markDownStr", markDownStr);
			param.Add("outlineId", outlineId);
			// Only 420 and 417 are handled; any other reply code moves on to the template panel.
			JObject result = await Api.NewRequestApi.editOutline(param);
			if (result["code"].ToString() == "420")
			{
				_mainWindow.CloseLoading();
				string message = result["message"].ToString();
				if (message.Contains("次数已用完") && Utils.UserInfo.GetSettingString("vipstatus") != "1")
				{
					_mainWindow.ClickVip(null, null);
				}
				else
				{
					MessageBox.Show(message);
				}
				return;
			}
			if (result["code"].ToString() == "417")
			{
				string text = "";
				var array = (JArray)result["data"]["illegalTexts"];
				for (int i = 0; i < array.Count; i++)
				{
					text += array[i].ToString() + "  ";
				}
				MessageBox.Show("文本包含敏感词:" + text);
				_mainWindow.CloseLoading();
				return;
			}

			PPTPreSelect.Visibility = Visibility.Collapsed;
			preSelect.Visibility = Visibility.Collapsed;
			selected.Visibility = Visibility.Collapsed;
			PPTOutline.Visibility = Visibility.Collapsed;
			PPTTemplate.Visibility = Visibility.Visible;
			PPTResult.Visibility = Visibility.Collapsed;
			_mainWindow.CloseLoading();
		}

		/// <summary>
		/// 模版切换
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SelectedTemplate(object sender, RoutedEventArgs e)
		{
			// The clicked element's DataContext must be a template model; its id is what
			// CreatPptTask checks and sends.
			Models.Ppt.PptTemplateModel template = (sender as FrameworkElement).DataContext as Models.Ppt.PptTemplateModel;
			templateId = template.id;
		}

		/// <summary>
		/// Public reset to the empty picker, refused while an outline stream is running; GoBack
		/// calls it.
		/// </summary>
		public void Back()
		{
			if (pptOutlineCreating)
			{
				MessageBox.Show("生成中,请稍等...");
				return;
			}
			filePath = "";
			PPTPreSelect.Visibility = Visibility.Visible;
			preSelect.Visibility = Visibility.Visible;
			selected.Visibility = Visibility.Collapsed;
			PPTOutline.Visibility = Visibility.Collapsed;
			PPTTemplate.Visibility = Visibility.Collapsed;
			PPTResult.Visibility = Visibility.Collapsed;
		}

		private async void PPTDetails()
		{
			try
			{
				JObject param = new JObject();
				param.Add("outlineId", outlineId);
				param.Add("coverLink", Cover);
				param.Add("templateId", templateId);
				param.Add("pptName", mainIdea);

				// The parameters are wrapped by requestParam, encrypted together with the app id
				// and the current timestamp, and URL-encoded into the newUserinfo query value.
				JObject plaintext = Api.NewParam.requestParam("pptTaskStream", param, "0");
				var time = Common.APP.TimeStamp;
				string ciphertext = Utils.AES256Util.EncryptWithAES("15053", Common.APP.AppId, time, plaintext.ToString());
				string dataString = HttpUtility.UrlEncode(ciphertext, Encoding.UTF8);
				var url = Common.APP.PptWebUrl;
				var pa = "?newUserinfo=" + dataString;
				var appid = "&appid=" + Common.APP.AppId;
				var platform = "&platform=win";
				var vipStatus_ = "&vipStatus=" + Utils.UserInfo.GetSettingString("vipstatus");
				// This local is the literal query fragment "&type=0" and shadows the static mode
				// field inside this method.
				var type = "&type=0";
				var t = "&t=" + time;
				var webUrl = url + pa + appid + platform + vipStatus_ + type + t;
				Console.WriteLine("url：" + url);
				// CoreWebView2 is initialised from the Source set in the XAML; it stays null only
				// when the WebView2 runtime is missing, which the catch below reports.
				webView.CoreWebView2.Navigate(webUrl);
				PPTPreSelect.Visibility = Visibility.Collapsed;
				preSelect.Visibility = Visibility.Collapsed;
				selected.Visibility = Visibility.Collapsed;
				PPTOutline.Visibility = Visibility.Collapsed;
				PPTTemplate.Visibility = Visibility.Collapsed;
				PPTResult.Visibility = Visibility.Visible;
			}
			catch (Exception e)
			{
				_mainWindow.CloseWebView2Loading();
				// Only a missing runtime leaves CoreWebView2 null; any other error is shown as it is.
				if (webView.CoreWebView2 != null)
				{
					MessageBox.Show(e.Message);
					return;
				}
				MessageBoxResult result = MessageBox.Show("WebView缺少运行时环境，去下载MicrosoftEdgeWebview2Setup.exe安装文件", "提示", MessageBoxButton.YesNo);
				if (result == MessageBoxResult.Yes)
				{
					Utils.Download.DownloadWebViewRuntime(Common.APP.WebViewRuntimeUrl);
				}
			}

		}

		/// <summary>
		/// Handles messages posted by the result page: "-1" is answered with the stored VIP status,
		/// and every other message goes to WebView2Action.action with mainIdea.
		/// </summary>
		private void WebView_WebMessageReceived(object sender, CoreWebView2WebMessageReceivedEventArgs e)
		{
			string message = e.TryGetWebMessageAsString();
			if (message == "-1")
			{
				webView.CoreWebView2.PostWebMessageAsString(Utils.UserInfo.GetSettingString("vipstatus"));
				return;
			}
			Common.WebView2Action.action(message, mainIdea, 1);
		}

		/// <summary>
		/// Selects mode "0"; the null checks cover the handler running before these named elements
		/// exist, as when a radio button is checked while InitializeComponent is still building the
		/// view.
		/// </summary>
		private void RadioButton_Checked_1(object sender, RoutedEventArgs e)
		{
			type = "0";
			if (languageChoose != null)
			{
				languageChoose.Visibility = Visibility.Visible;
			}
			if (matchDocuments != null && summaryGeneration != null)
			{
				matchDocuments.Visibility = Visibility.Visible;
				summaryGeneration.Visibility = Visibility.Collapsed;
			}
		}

		/// <summary>
		/// Selects outline mode; this handler has no null checks, so it depends on the named
		/// elements already being created.
		/// </summary>
		private void RadioButton_Checked_2(object sender, RoutedEventArgs e)
		{
			type = "1";
			languageChoose.Visibility = Visibility.Collapsed;

			matchDocuments.Visibility = Visibility.Collapsed;
			summaryGeneration.Visibility = Visibility.Visible;
		}
		/// <summary>
		/// 语言切换
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Language_1(object sender, RoutedEventArgs e)
		{
			language = "zh_hans";
		}

		/// <summary>
		/// 语言切换
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void Language_2(object sender, RoutedEventArgs e)
		{
			language = "en";
		}

		/// <summary>
		/// An empty query shows the template categories again; otherwise the full template JSON is
		/// parsed again on each change and filtered by file name.
		/// </summary>
		private void filtTemplateList_TextChanged(object sender, TextChangedEventArgs e)
		{
			if ("" == filtTemplateList.Text.Trim())
			{
				templateOfType.Visibility = Visibility.Visible;
				searchTemplateList.Visibility = Visibility.Collapsed;
			}
			else
			{
				searchTemplateDatas.Clear();
				var value = ViewModels.Ppt.PptCommonDate.templateDatas;
				JArray array = (JArray)Newtonsoft.Json.JsonConvert.DeserializeObject(value);
				Collection<Models.Ppt.PptTemplateModel> templates = array.ToObject<Collection<Models.Ppt.PptTemplateModel>>();

				// string.Contains here is an ordinal, case-sensitive substring test on fileName,
				// using the trimmed query.
				var te_sarr = templates.Where(a => a.fileName.Contains(filtTemplateList.Text.Trim().ToString())).ToList();
				for (int i = 0; i < te_sarr.Count; i++)
				{
					searchTemplateDatas.Add(te_sarr[i]);
				}

				templateOfType.Visibility = Visibility.Collapsed;
				searchTemplateList.Visibility = Visibility.Visible;
				beFiltTemplateList.ItemsSource = searchTemplateDatas;
			}
		}
		private void GoBack(object sender, System.Windows.Input.MouseButtonEventArgs e)
		{
			Back();
		}
	}
}
