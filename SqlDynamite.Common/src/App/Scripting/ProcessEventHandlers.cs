using System;
using System.Diagnostics;
using Microsoft.FSharp.Core;
using System.Text;
using SqlDynamite.Common;
using DiagProcess = System.Diagnostics.Process;
namespace App.Scripting
{
    /// <summary>
    /// F# closure classes that attach and detach line handlers on a console process, gather
    /// exception messages, and wait for the process to exit.
    /// </summary>
    internal static class ProcessEventHandlers
    {
        [Serializable]
        internal class ExceptionMessageAppender : FSharpFunc<Exception, Unit>
        {
            public StringBuilder result;
            
            internal ExceptionMessageAppender(StringBuilder result)
            {
                this.result = result;
            }
            
            public override Unit Invoke(Exception exc)
            {
                // Walks the chain with a loop, not recursion. A null exc throws on the first
                // Message read.
                while (true)
                {
                    this.@result.AppendLine(exc.Message);
                    // Stops once InnerException is null. An exception with two inner levels adds
                    // three lines.
                    if (LanguagePrimitives.HashCompare.GenericEqualityIntrinsic<Exception>(exc.InnerException, null))
                    {
                        break;
                    }
                    exc = exc.InnerException;
                }
                // Null is how F# represents unit, so callers get no value back.
                return null;
            }
        }
        
        [Serializable]
        internal class OutputHandlerAdder : FSharpFunc<DataReceivedEventHandler, Unit>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public DiagProcess eventTarget;
            
            internal OutputHandlerAdder(DiagProcess eventTarget)
            {
                this.eventTarget = eventTarget;
            }
            
            public override Unit Invoke(DataReceivedEventHandler eventDelegate)
            {
                // Adding the same delegate twice subscribes it twice, so each line is delivered
                // twice.
                this.eventTarget.OutputDataReceived += eventDelegate;
                return null;
            }
        }
        
        [Serializable]
        internal class OutputHandlerRemover : FSharpFunc<DataReceivedEventHandler, Unit>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public DiagProcess eventTarget;

            internal OutputHandlerRemover(DiagProcess eventTarget)
            {
                this.eventTarget = eventTarget;
            }
            
            public override Unit Invoke(DataReceivedEventHandler eventDelegate)
            {
                // Removal only matches a delegate equal to the one added. A fresh delegate for the
                // same callback stays attached.
                this.eventTarget.OutputDataReceived -= eventDelegate;
                return null;
            }
        }
        
        [Serializable]
        [CompilationMapping(SourceConstructFlags.Closure)]
        internal sealed class OutputCallbackInvoker
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<object, FSharpFunc<DataReceivedEventArgs, Unit>> callback;
            
            public OutputCallbackInvoker(FSharpFunc<object, FSharpFunc<DataReceivedEventArgs, Unit>> callback)
            {
                this.callback = callback;
            }
            
            internal void Invoke(object sender, DataReceivedEventArgs e)
            {
                // InvokeFast applies both arguments in one call instead of building the partial
                // application first.
                FSharpFunc<object, DataReceivedEventArgs>.InvokeFast<Unit>(this.@callback, sender, e);
            }
        }
        
        [Serializable]
        internal class OutputHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<DataReceivedEventArgs, Unit>>, DataReceivedEventHandler>
        {
            internal OutputHandlerFactory()
            {
            }
            
            public override DataReceivedEventHandler Invoke(FSharpFunc<object, FSharpFunc<DataReceivedEventArgs, Unit>> callback)
            {
                // Each call wraps a new invoker. Keep the returned delegate to detach it, because
                // a second call for the same callback gives a delegate that will not match on
                // removal.
                return new DataReceivedEventHandler(new ProcessEventHandlers.OutputCallbackInvoker(callback).Invoke);
            }
        }
        
        [Serializable]
        [CompilationMapping(SourceConstructFlags.Closure)]
        internal sealed class OutputLineForwarder
        {
            /// <summary>
            /// Must be set before the handler is attached, or the first line throws
            /// NullReferenceException.
            /// </summary>
            public ConsoleWorker @this;
            
            internal void Invoke(object sender, DataReceivedEventArgs e)
            {
                this.@this.prc_OutputReadLine(sender, e);
            }
        }
        
        [Serializable]
        internal class ErrorHandlerAdder : FSharpFunc<DataReceivedEventHandler, Unit>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public DiagProcess eventTarget;
            
            internal ErrorHandlerAdder(DiagProcess eventTarget)
            {
                this.eventTarget = eventTarget;
            }
            
            public override Unit Invoke(DataReceivedEventHandler eventDelegate)
            {
                this.eventTarget.ErrorDataReceived += eventDelegate;
                return null;
            }
        }
        
        [Serializable]
        internal class ErrorHandlerRemover : FSharpFunc<DataReceivedEventHandler, Unit>
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public DiagProcess eventTarget;
            
            internal ErrorHandlerRemover(DiagProcess eventTarget)
            {
                this.eventTarget = eventTarget;
            }
            
            public override Unit Invoke(DataReceivedEventHandler eventDelegate)
            {
                this.eventTarget.ErrorDataReceived -= eventDelegate;
                return null;
            }
        }
        
        [Serializable]
        [CompilationMapping(SourceConstructFlags.Closure)]
        internal sealed class ErrorCallbackInvoker
        {
            [DebuggerBrowsable(DebuggerBrowsableState.Never)]
            public FSharpFunc<object, FSharpFunc<DataReceivedEventArgs, Unit>> callback;

            public ErrorCallbackInvoker(FSharpFunc<object, FSharpFunc<DataReceivedEventArgs, Unit>> callback)
            {
                this.callback = callback;
            }
            
            internal void Invoke(object sender, DataReceivedEventArgs e)
            {
                FSharpFunc<object, DataReceivedEventArgs>.InvokeFast<Unit>(this.@callback, sender, e);
            }
        }
        
        [Serializable]
        internal class ErrorHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<DataReceivedEventArgs, Unit>>, DataReceivedEventHandler>
        {
            internal ErrorHandlerFactory()
            {
            }
            
            public override DataReceivedEventHandler Invoke(FSharpFunc<object, FSharpFunc<DataReceivedEventArgs, Unit>> callback)
            {
                return new DataReceivedEventHandler(new ProcessEventHandlers.ErrorCallbackInvoker(callback).Invoke);
            }
        }
        
        [Serializable]
        [CompilationMapping(SourceConstructFlags.Closure)]
        internal sealed class ErrorLineForwarder
        {
            /// <summary>
            /// Must be set before the handler is attached, as with output forwarding.
            /// </summary>
            public ConsoleWorker @this;
            
            internal void Invoke(object sender, DataReceivedEventArgs e)
            {
                this.@this.prc_ErrorReadLine(sender, e);
            }
        }
        
        [Serializable]
        internal class ProcessExitWaiter : FSharpFunc<Unit, Unit>
        {
            public DiagProcess process;
            
            internal ProcessExitWaiter(DiagProcess process)
            {
                this.process = process;
            }
            
            public override Unit Invoke(Unit unitVar0)
            {
                // Polls in one-second slices and never times out, so a process that never exits
                // blocks here forever. The timed WaitForExit overload can return before the
                // asynchronous output and error handlers have seen their last lines, so the
                // parameterless one then waits for both streams to be drained.
                while (!this.process.WaitForExit(1000))
                {
                }
                this.process.WaitForExit();
                return null;
            }
        }
    }
}
