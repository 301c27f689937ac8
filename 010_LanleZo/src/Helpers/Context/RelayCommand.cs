/*
 * ICommand implementations that wrap delegates for WPF binding. The generic one passes the command
 * parameter to an Action<T>, and the other ignores the parameter. Both take CanExecute from an
 * optional Func<bool> that never sees the parameter, and report true when it is absent.
 * CanExecuteChanged is routed to CommandManager.RequerySuggested, so WPF re-queries the commands
 * when its command manager suggests it, not when the owner asks.
 */
using System;
using System.Windows.Input;

namespace LanleZo.Helpers.Context
{
    public sealed class RelayCommand<T> : ICommand
    {
        #region 字段
        /// <summary>
        /// 用于传递委托和命令
        /// </summary>
        private readonly Action<T> _execute;
        /// <summary>
        /// 一个为null或者结果为true的方法，这个方法是Action回调前的判断。
        /// </summary>
        private readonly Func<bool> _canExecute;
        #endregion

        #region 事件
        /// <summary>
        /// 触发CanExecuteChanged
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                // Handlers are stored by CommandManager, not by this command, so there is nothing
                // here that raises the event directly; CommandManager.InvalidateRequerySuggested
                // is the way to force a re-query.
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }
        #endregion

        #region 构造方法
        /// <summary>
        ///  初始化RelayCommand类的新实例
        /// </summary>
        /// <param name="execute">委托命令</param>
        /// <param name="canExecute">是否可运行</param>
        /// <exception cref="ArgumentNullException"></exception>
        public RelayCommand(Action<T> execute, Func<bool> canExecute = null)
        {
            // A null execute delegate throws at construction, so Execute never has to check it.
            _execute = execute ?? throw new ArgumentNullException(nameof(execute) + "参数异常");
            _canExecute = canExecute;
        }
        #endregion

        #region 实现ICommand接口
        /// <summary>
        /// 调用_canExecute，获取是否可运行
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool CanExecute(object parameter)
        {
            // With no predicate, every call returns true and the command stays enabled.
            return _canExecute?.Invoke() ?? true;
        }
        /// <summary>
        /// 调用_execute，执行回调
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            // The cast happens only on execution: a parameter of another type throws
            // InvalidCastException, and a null parameter throws when T is a non-nullable value
            // type but passes through as null when T is a reference type.
            _execute((T)parameter);
        }
        #endregion
    }
    public sealed class RelayCommand : ICommand
    {
        #region 字段
        /// <summary>
        /// 用于传递委托和命令
        /// </summary>
        private readonly Action _execute;
        /// <summary>
        /// 一个为null或者结果为true的方法，这个方法是Action回调前的判断。
        /// </summary>
        private readonly Func<bool> _canExecute;
        #endregion

        #region 事件
        /// <summary>
        /// 触发CanExecuteChanged
        /// </summary>
        public event EventHandler CanExecuteChanged
        {
            add
            {
                CommandManager.RequerySuggested += value;
            }
            remove
            {
                CommandManager.RequerySuggested -= value;
            }
        }
        #endregion

        #region 构造方法
        /// <summary>
        /// 初始化RelayCommand类的新实例
        /// </summary>
        /// <param name="execute">委托命令</param>
        /// <param name="canExecute">是否可运行</param>
        /// <exception cref="ArgumentNullException"></exception>
        public RelayCommand(Action execute, Func<bool> canExecute = null)
        {
            // Same null rule as the generic version: the delegate is required and the predicate is
            // optional.
            _execute = execute ?? throw new ArgumentNullException(nameof(execute) + "参数异常");
            _canExecute = canExecute;
        }
        #endregion
        #region 实现ICommand接口
        /// <summary>
        /// 调用_canExecute，获取是否可运行
        /// </summary>
        /// <param name="parameter"></param>
        /// <returns></returns>
        public bool CanExecute(object parameter)
        {
            return _canExecute?.Invoke() ?? true;
        }
        /// <summary>
        /// 调用_execute，执行回调
        /// </summary>
        /// <param name="parameter"></param>
        public void Execute(object parameter)
        {
            // The command parameter is discarded.
            _execute();
        }
        #endregion
}
}
