// Stands in for UniTask (Cysharp.Threading.Tasks): awaitable tasks whose delays run on the engine's virtual clock.
using System;
using System.Runtime.CompilerServices;
using System.Runtime.ExceptionServices;
using UnityEngine;

namespace Cysharp.Threading.Tasks
{
    public class UniTaskPromise<T>
    {
        private Action continuation;
        private T result;
        private ExceptionDispatchInfo error;
        public bool IsCompleted { get; private set; }

        public void SetResult(T value) { result = value; Finish(); }
        public void SetException(Exception e) { error = ExceptionDispatchInfo.Capture(e); Finish(); }

        private void Finish()
        {
            IsCompleted = true;
            var then = continuation;
            continuation = null;
            then?.Invoke();
        }

        /// <summary>
        /// Continuations are chained, so one task can be awaited several times and every awaiter
        /// resumes, whereas real UniTask allows a task to be awaited only once.
        /// </summary>
        public void OnCompleted(Action then)
        {
            if (IsCompleted) then();
            else continuation += then;
        }

        public T GetResult()
        {
            if (!IsCompleted) throw new InvalidOperationException("UniTask is not completed");
            error?.Throw();
            return result;
        }
    }

    public struct UniTaskAwaiter<T> : ICriticalNotifyCompletion
    {
        private readonly UniTaskPromise<T> promise;
        private readonly T value;
        public UniTaskAwaiter(UniTaskPromise<T> promise, T value) { this.promise = promise; this.value = value; }
        public bool IsCompleted => promise == null || promise.IsCompleted;
        public T GetResult() => promise == null ? value : promise.GetResult();
        public void OnCompleted(Action then) { if (promise == null) then(); else promise.OnCompleted(then); }
        public void UnsafeOnCompleted(Action then) => OnCompleted(then);
    }

    [AsyncMethodBuilder(typeof(UniTaskMethodBuilder))]
    public readonly struct UniTask
    {
        private readonly UniTaskPromise<bool> promise;
        public UniTask(UniTaskPromise<bool> promise) { this.promise = promise; }

        public static UniTask CompletedTask => default;
        public static UniTask<T> FromResult<T>(T value) => new UniTask<T>(value);

        public static UniTask Delay(int millisecondsDelay) => Delay(TimeSpan.FromMilliseconds(millisecondsDelay));

        /// <summary>
        /// Unlike UniTask, there are no cancellation or timing overloads here: the delay ends
        /// inside an EngineLoop.Frame once the virtual Time.time reaches its end (within 1e-4 s),
        /// so it never completes unless frames are run.
        /// </summary>
        public static UniTask Delay(TimeSpan delay)
        {
            var p = new UniTaskPromise<bool>();
            float end = Time.time + (float)delay.TotalSeconds;
            EngineLoop.WhenReady(() => Time.time >= end - 1e-4f, () => p.SetResult(true));
            return new UniTask(p);
        }

        public UniTaskAwaiter<bool> GetAwaiter() => new UniTaskAwaiter<bool>(promise, true);

        public void Forget()
        {
            var a = GetAwaiter();
            a.OnCompleted(() => { try { a.GetResult(); } catch (Exception e) { Debug.LogException(e); } });
        }
    }

    [AsyncMethodBuilder(typeof(UniTaskMethodBuilder<>))]
    public readonly struct UniTask<T>
    {
        private readonly UniTaskPromise<T> promise;
        private readonly T value;
        public UniTask(UniTaskPromise<T> promise) { this.promise = promise; value = default; }
        public UniTask(T value) { promise = null; this.value = value; }

        public UniTaskAwaiter<T> GetAwaiter() => new UniTaskAwaiter<T>(promise, value);
    }

    public struct UniTaskMethodBuilder<T>
    {
        private UniTaskPromise<T> promise;
        public static UniTaskMethodBuilder<T> Create() => new UniTaskMethodBuilder<T> { promise = new UniTaskPromise<T>() };
        public UniTask<T> Task => new UniTask<T>(promise);
        public void Start<TMachine>(ref TMachine machine) where TMachine : IAsyncStateMachine => machine.MoveNext();
        public void SetStateMachine(IAsyncStateMachine machine) { }
        public void SetResult(T value) => promise.SetResult(value);
        public void SetException(Exception e) => promise.SetException(e);

        // The state machine is boxed at each await; the box carries the current state on.
        public void AwaitOnCompleted<TAwaiter, TMachine>(ref TAwaiter awaiter, ref TMachine machine)
            where TAwaiter : INotifyCompletion where TMachine : IAsyncStateMachine
        {
            IAsyncStateMachine boxed = machine;
            awaiter.OnCompleted(boxed.MoveNext);
        }

        public void AwaitUnsafeOnCompleted<TAwaiter, TMachine>(ref TAwaiter awaiter, ref TMachine machine)
            where TAwaiter : ICriticalNotifyCompletion where TMachine : IAsyncStateMachine
            => AwaitOnCompleted(ref awaiter, ref machine);
    }

    public struct UniTaskMethodBuilder
    {
        private UniTaskPromise<bool> promise;
        public static UniTaskMethodBuilder Create() => new UniTaskMethodBuilder { promise = new UniTaskPromise<bool>() };
        public UniTask Task => new UniTask(promise);
        public void Start<TMachine>(ref TMachine machine) where TMachine : IAsyncStateMachine => machine.MoveNext();
        public void SetStateMachine(IAsyncStateMachine machine) { }
        public void SetResult() => promise.SetResult(true);
        public void SetException(Exception e) => promise.SetException(e);

        public void AwaitOnCompleted<TAwaiter, TMachine>(ref TAwaiter awaiter, ref TMachine machine)
            where TAwaiter : INotifyCompletion where TMachine : IAsyncStateMachine
            => default(UniTaskMethodBuilder<bool>).AwaitOnCompleted(ref awaiter, ref machine);

        public void AwaitUnsafeOnCompleted<TAwaiter, TMachine>(ref TAwaiter awaiter, ref TMachine machine)
            where TAwaiter : ICriticalNotifyCompletion where TMachine : IAsyncStateMachine
            => AwaitOnCompleted(ref awaiter, ref machine);
    }
}
