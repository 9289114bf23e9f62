/*
 * ICommand adapter whose behaviour comes only from two assignable delegates: DoCanExcute decides
 * availability and DoExcute runs the action.
 */
using System;


namespace daltelor.Common
{
    //命令基类
    public class RelayCommandBase : System.Windows.Input.ICommand
    {
        public event EventHandler CanExecuteChanged;

        /// <summary>
        /// With no DoCanExcute assigned the command reports false, so a bound button stays
        /// disabled.
        /// </summary>
        public bool CanExecute(object parameter)
        {
            //传入Button中，确保能否起作用
            return this.DoCanExcute == null ? false : this.DoCanExcute(parameter);
        }

        public void Execute(object parameter)
        {
            this.DoExcute?.Invoke(parameter);
        }

        public Action<object> DoExcute { set; get; }//执行命令的操作
        public Func<object, bool> DoCanExcute { get; set; }//命令是否能执行
    }
}
