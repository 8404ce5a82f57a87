/*
 * Turns the InfluxDB client's ping into an F# async that completes with unit. PingOperation wraps
 * the ping task as an async, PingBindStep binds it to PingContinuation, and the continuation drops
 * the ping result and ends with the builder's empty computation. PingAsync is called as soon as
 * PingOperation.Invoke runs, before the returned async is started. A faulted ping task surfaces as
 * an exception when that async is run.
 */
using Microsoft.FSharp.Control;
using Microsoft.FSharp.Core;
using Vibrant.InfluxDB.Client;

namespace App.DataAccess
{
    internal static class InfluxPingFlow
    {
        internal sealed class PingContinuation : FSharpFunc<InfluxPingResult, FSharpAsync<Unit>>
        {
            public FSharpAsyncBuilder Builder;

            internal PingContinuation(FSharpAsyncBuilder builder)
            {
                Builder = builder;
            }

            /// <summary>
            /// The ping result is ignored, so callers learn only that the ping completed, not what
            /// it reported.
            /// </summary>
            public override FSharpAsync<Unit> Invoke(InfluxPingResult pingResult)
            {
                return Builder.Zero();
            }
        }

        internal sealed class PingBindStep : FSharpFunc<AsyncActivation<Unit>, AsyncReturn>
        {
            public FSharpAsync<InfluxPingResult> computation;
            public FSharpFunc<InfluxPingResult, FSharpAsync<Unit>> binder;

            internal PingBindStep(FSharpAsync<InfluxPingResult> computation, FSharpFunc<InfluxPingResult, FSharpAsync<Unit>> binder)
            {
                this.computation = computation;
                this.binder = binder;
            }

            public override AsyncReturn Invoke(AsyncActivation<Unit> ctxt)
            {
                // Runs computation under ctxt and feeds its result to binder, whose async then
                // continues in the same activation.
                return AsyncPrimitives.Bind(ctxt, computation, binder);
            }
        }

        internal sealed class PingOperation : FSharpFunc<Unit, FSharpAsync<Unit>>
        {
            public InfluxClient client;
            public FSharpAsyncBuilder Builder;

            internal PingOperation(InfluxClient client, FSharpAsyncBuilder builder)
            {
                this.client = client;
                Builder = builder;
            }

            public override FSharpAsync<Unit> Invoke(Unit unitVar)
            {
                FSharpAsync<InfluxPingResult> ping = FSharpAsync.AwaitTask(InfluxClientExtensions.PingAsync(client));
                FSharpFunc<InfluxPingResult, FSharpAsync<Unit>> continuation = new PingContinuation(Builder);
                return AsyncPrimitives.MakeAsync<Unit>(new PingBindStep(ping, continuation));
            }
        }
    }
}
