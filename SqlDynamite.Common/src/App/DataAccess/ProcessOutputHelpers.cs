/*
 * Connects a Process's redirected output and error events to F# function values, and records
 * exception messages. Each attacher adds, and each detacher removes, a DataReceivedEventHandler on
 * OutputDataReceived or ErrorDataReceived. The factories build such handlers from curried F#
 * callbacks that take the sender and then the event args, while the forwarders send each event to
 * a ConsoleWorker's read-line method. ExceptionLogger writes into a StringBuilder passed in by its
 * creator, and ProcessExitWaiter blocks its caller until the process has exited.
 */
using System;
using System.Diagnostics;
using System.Text;
using Microsoft.FSharp.Core;
using SqlDynamite.Common;

namespace App.DataAccess
{
    internal static class ProcessOutputHelpers
    {
        internal sealed class ExceptionLogger : FSharpFunc<Exception, Unit>
        {
            public StringBuilder result;

            internal ExceptionLogger(StringBuilder result)
            {
                this.result = result;
            }

            /// <summary>
            /// Appends the message of exc and then of each inner exception, outermost first, one
            /// line apiece; for an exception "A" wrapping "B" the builder gains "A" and then "B" on
            /// separate lines. exc must not be null, because the first message is read before any
            /// null check.
            /// </summary>
            public override Unit Invoke(Exception exc)
            {
                Exception current = exc;
                do
                {
                    result.AppendLine(current.Message);
                    current = current.InnerException;
                } while (current != null);
                return null;
            }
        }

        internal sealed class OutputHandlerAttacher : FSharpFunc<DataReceivedEventHandler, Unit>
        {
            public Process eventTarget;

            internal OutputHandlerAttacher(Process eventTarget)
            {
                this.eventTarget = eventTarget;
            }

            public override Unit Invoke(DataReceivedEventHandler eventDelegate)
            {
                eventTarget.OutputDataReceived += eventDelegate;
                return null;
            }
        }

        internal sealed class OutputHandlerDetacher : FSharpFunc<DataReceivedEventHandler, Unit>
        {
            public Process eventTarget;

            internal OutputHandlerDetacher(Process eventTarget)
            {
                this.eventTarget = eventTarget;
            }

            /// <summary>
            /// Removal only works with the very delegate instance that was attached. A handler
            /// freshly built by the factory wraps a new target object, so it compares unequal, and
            /// the original would stay subscribed.
            /// </summary>
            public override Unit Invoke(DataReceivedEventHandler eventDelegate)
            {
                eventTarget.OutputDataReceived -= eventDelegate;
                return null;
            }
        }

        internal sealed class OutputReceivedHandler
        {
            public FSharpFunc<object, FSharpFunc<DataReceivedEventArgs, Unit>> callback;

            public OutputReceivedHandler(FSharpFunc<object, FSharpFunc<DataReceivedEventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            internal void Invoke(object sender, DataReceivedEventArgs e)
            {
                // InvokeFast applies the curried callback to sender and e together, which F# can
                // do without building an intermediate partial application.
                FSharpFunc<object, DataReceivedEventArgs>.InvokeFast(callback, sender, e);
            }
        }

        internal sealed class OutputReceivedHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<DataReceivedEventArgs, Unit>>, DataReceivedEventHandler>
        {
            internal OutputReceivedHandlerFactory()
            {
            }

            public override DataReceivedEventHandler Invoke(FSharpFunc<object, FSharpFunc<DataReceivedEventArgs, Unit>> callback)
            {
                // Each call wraps the callback in a new OutputReceivedHandler, so two handlers
                // built from the same callback are distinct delegates.
                return new DataReceivedEventHandler(new OutputReceivedHandler(callback).Invoke);
            }
        }

        internal sealed class OutputReadLineForwarder
        {
            /// <summary>
            /// No constructor sets this field, so it must be assigned before the forwarder is
            /// subscribed, or the first event throws NullReferenceException.
            /// </summary>
            public ConsoleWorker @this;

            internal void Invoke(object sender, DataReceivedEventArgs e)
            {
                @this.prc_OutputReadLine(sender, e);
            }
        }

        internal sealed class ErrorHandlerAttacher : FSharpFunc<DataReceivedEventHandler, Unit>
        {
            public Process eventTarget;

            internal ErrorHandlerAttacher(Process eventTarget)
            {
                this.eventTarget = eventTarget;
            }

            public override Unit Invoke(DataReceivedEventHandler eventDelegate)
            {
                eventTarget.ErrorDataReceived += eventDelegate;
                return null;
            }
        }

        internal sealed class ErrorHandlerDetacher : FSharpFunc<DataReceivedEventHandler, Unit>
        {
            public Process eventTarget;

            internal ErrorHandlerDetacher(Process eventTarget)
            {
                this.eventTarget = eventTarget;
            }

            public override Unit Invoke(DataReceivedEventHandler eventDelegate)
            {
                eventTarget.ErrorDataReceived -= eventDelegate;
                return null;
            }
        }

        internal sealed class ErrorReceivedHandler
        {
            public FSharpFunc<object, FSharpFunc<DataReceivedEventArgs, Unit>> callback;

            public ErrorReceivedHandler(FSharpFunc<object, FSharpFunc<DataReceivedEventArgs, Unit>> callback)
            {
                this.callback = callback;
            }

            internal void Invoke(object sender, DataReceivedEventArgs e)
            {
                FSharpFunc<object, DataReceivedEventArgs>.InvokeFast(callback, sender, e);
            }
        }

        internal sealed class ErrorReceivedHandlerFactory : FSharpFunc<FSharpFunc<object, FSharpFunc<DataReceivedEventArgs, Unit>>, DataReceivedEventHandler>
        {
            internal ErrorReceivedHandlerFactory()
            {
            }

            public override DataReceivedEventHandler Invoke(FSharpFunc<object, FSharpFunc<DataReceivedEventArgs, Unit>> callback)
            {
                return new DataReceivedEventHandler(new ErrorReceivedHandler(callback).Invoke);
            }
        }

        internal sealed class ErrorReadLineForwarder
        {
            public ConsoleWorker @this;

            internal void Invoke(object sender, DataReceivedEventArgs e)
            {
                // Error lines go to prc_ErrorReadLine, and the same rule about assigning the field
                // first applies as for the output forwarder.
                @this.prc_ErrorReadLine(sender, e);
            }
        }

        internal sealed class ProcessExitWaiter : FSharpFunc<Unit, Unit>
        {
            public Process Process;

            internal ProcessExitWaiter(Process process)
            {
                Process = process;
            }

            /// <summary>
            /// Polls in one-second slices until the process exits; there is no overall timeout, so
            /// a process that never exits blocks this call forever. The parameterless wait then
            /// returns once both redirected streams are drained.
            /// </summary>
            public override Unit Invoke(Unit unitVar)
            {
                // Each timed wait returns false while the process is still running, and the empty
                // body just retries. WaitForExit throws InvalidOperationException when no process
                // is associated with this Process object, so it must have been started before
                // Invoke.
                while (!Process.WaitForExit(1000))
                {
                }
                Process.WaitForExit();
                return null;
            }
        }
    }
}
