using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Runtime.CompilerServices;
using System.Threading.Tasks;

namespace BriraLio.Presentation.ViewModels.Base
{
    /// <summary>
    /// Abstract class for all ViewModels.
    /// </summary>
    public abstract class BaseViewModel<T> : INotifyPropertyChanged where T : IBaseCallback
    {
        /// <summary>
        /// Triggered when a field has been changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Get the registered page as a callback listener.
        /// </summary>
        internal T Callbacks { get; private set; }


        bool isBusy = false;
        /// <summary>
        /// True while a RunOnce or RunOnceOnNewThread job is running; any job requested while it is
        /// set is skipped.
        /// </summary>
        public bool IsBusy
        {
            get { return isBusy; }
            set { SetProperty(ref isBusy, value); }
        }

        /// <summary>
        /// Initializes a new instance of this object.
        /// </summary>
        /// <param name="callbackListener">The page to notify use cases with.</param>
        public BaseViewModel(T callbackListener)
        {
            Callbacks = callbackListener;
        }

        /// <summary>
        /// Stores the value and raises PropertyChanged only when the default equality comparer
        /// finds a difference. Returns whether it changed; onChanged runs before the event.
        /// </summary>
        protected bool SetProperty<TProperty>(ref TProperty backingStore, TProperty value, Action onChanged = null, [CallerMemberName] string propertyName = "")
        {
            if (EqualityComparer<TProperty>.Default.Equals(backingStore, value))
                return false;

            backingStore = value;
            onChanged?.Invoke();
            OnPropertyChanged(propertyName);
            return true;
        }

        /// <summary>
        /// Runs an action with busy checks and handling.
        /// </summary>
        /// <param name="action">The action to run.</param>
        /// <param name="exceptionAction">Must the exception be handled.</param>
        /// <param name="onComplete">Must something be ran after completion.</param>
        public async Task RunOnce(
            Func<Task> action,
            Func<Exception, Task> exceptionAction = null,
            Func<Task> onComplete = null)
        {
            // A call made while busy returns at once without running the action or any handler.
            if (!IsBusy)
            {
                IsBusy = true;

                // Waits 250 ms with the busy flag already raised, so bindings see it set before
                // the action begins.
                await Task.Delay(250);

                try
                {
                    // onComplete runs only when action succeeds; an exception from onComplete goes
                    // to the same handler.
                    await action();
                    if (onComplete != null)
                        await onComplete();
                }
                catch (Exception exception)
                {
                    if (exceptionAction == null)
                    {
                        IsBusy = false;
                        throw exception;
                    }
                    else
                    {
                        await exceptionAction(exception);
                    }
                }

                IsBusy = false;

                // The returned task completes 250 ms after the flag is cleared.
                await Task.Delay(250);
            }
        }

        /// <summary>
        /// Runs an action in a new thread with busy checks and handling.
        /// </summary>
        /// <param name="action">The action to run.</param>
        /// <param name="exceptionAction">Must the exception be handled.</param>
        /// <param name="onComplete">Must something be ran after completion.</param>
        public async Task RunOnceOnNewThread(
            Func<Task> action,
            Func<Exception, Task> exceptionAction = null,
            Func<Task> onComplete = null,
            Func<Task> finallyAction = null)
        {
            if (!IsBusy)
            {
                IsBusy = true;

                await Task.Delay(250);

                try
                {
                    // action runs on a thread-pool thread; the handlers after each await resume on
                    // the caller's captured context, if any.
                    await Task.Run(action);
                    if (onComplete != null)
                        await onComplete();
                }
                catch (Exception exception)
                {
                    if (exceptionAction == null)
                    {
                        IsBusy = false;
                        throw exception;
                    }
                    else
                    {
                        await exceptionAction(exception);
                    }
                }

                // Unlike RunOnce, the flag stays set through this pause and finallyAction.
                // finallyAction runs after a success or a handled exception.
                await Task.Delay(250);

                if (finallyAction != null)
                    await finallyAction();

                IsBusy = false;
            }
        }

        /// <summary>
        /// Runs an action in a new thread with busy checks and handling.
        /// </summary>
        /// <param name="action">The action to run.</param>
        /// <param name="onNext">What to run with the given input.</param>
        /// <param name="exceptionAction">Must the exception be handled.</param>
        /// <param name="onComplete">Must something be ran after completion.</param>
        public async Task RunOnceOnNewThread<TData>(
            Func<Task<TData>> action,
            Func<TData, Task> onNext,
            Func<Exception, Task> exceptionAction = null,
            Func<Task> onComplete = null)
        {
            if (!IsBusy)
            {
                IsBusy = true;

                await Task.Delay(250);

                try
                {
                    // Only the producer runs on the thread pool. onNext gets its result after the
                    // await, and an exception from onNext reaches exceptionAction.
                    var result = await Task.Run(action);
                    await onNext(result);

                    if (onComplete != null)
                        await onComplete();
                }
                catch (Exception exception)
                {
                    if (exceptionAction == null)
                    {
                        IsBusy = false;
                        throw exception;
                    }
                    else
                    {
                        await exceptionAction(exception);
                    }
                }

                IsBusy = false;

                await Task.Delay(250);
            }
        }


        protected void OnPropertyChanged([CallerMemberName] string propertyName = "")
        {
            // Copied to a local so a handler removed after the null check cannot break the invoke.
            var changed = PropertyChanged;
            if (changed == null)
                return;

            changed.Invoke(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
