// Stand-in for UniRx: ReactiveProperty, Subscribe with an action, Sample on game time and
// UpdateAsObservable, which pushes each frame's Update of the component's object while it is active.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace UniRx
{
    public struct Unit { }

    public class Subject<T> : IObservable<T>
    {
        readonly List<IObserver<T>> observers = new List<IObserver<T>>();

        public void OnNext(T value)
        {
            foreach (var o in observers.ToArray()) o.OnNext(value);
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observers.Add(observer);
            return new Subscription(() => observers.Remove(observer));
        }
    }

    /// <summary>Pushes its value to each new subscriber, then every change.</summary>
    public class ReactiveProperty<T> : IObservable<T>
    {
        readonly Subject<T> changed = new Subject<T>();
        T value;

        public ReactiveProperty(T initialValue) { value = initialValue; }

        public T Value
        {
            get => value;
            set
            {
                if (EqualityComparer<T>.Default.Equals(this.value, value)) return;
                this.value = value;
                changed.OnNext(value);
            }
        }

        public IDisposable Subscribe(IObserver<T> observer)
        {
            observer.OnNext(value);
            return changed.Subscribe(observer);
        }
    }

    public static class Observable
    {
        /// <summary>At most one value each interval of game time.</summary>
        public static IObservable<T> Sample<T>(this IObservable<T> source, TimeSpan interval) => new Anonymous<T>(observer =>
        {
            // Unlike Rx's Sample, which emits the latest value at the end of each interval, this
            // passes a value at once if an interval of game time has passed since the last one,
            // and drops the rest.
            float next = Time.time + (float)interval.TotalSeconds;
            return source.Subscribe(value =>
            {
                if (Time.time < next) return;
                next = Time.time + (float)interval.TotalSeconds;
                observer.OnNext(value);
            });
        });

        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new Observer<T>(onNext));
    }

    class Anonymous<T> : IObservable<T>
    {
        readonly Func<IObserver<T>, IDisposable> subscribe;
        public Anonymous(Func<IObserver<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
        public IDisposable Subscribe(IObserver<T> observer) => subscribe(observer);
    }

    class Observer<T> : IObserver<T>
    {
        readonly Action<T> onNext;
        public Observer(Action<T> onNext) { this.onNext = onNext; }
        public void OnNext(T value) => onNext(value);
        public void OnError(Exception error) => throw error;
        public void OnCompleted() { }
    }

    class Subscription : IDisposable
    {
        readonly Action dispose;
        public Subscription(Action dispose) { this.dispose = dispose; }
        public void Dispose() => dispose();
    }
}

namespace UniRx.Triggers
{
    public class ObservableUpdateTrigger : MonoBehaviour
    {
        internal readonly Subject<Unit> update = new Subject<Unit>();
        void Update() => update.OnNext(default);
    }

    public static class ObservableTriggerExtensions
    {
        public static IObservable<Unit> UpdateAsObservable(this Component component) =>
            (component.GetComponent<ObservableUpdateTrigger>() ?? component.gameObject.AddComponent<ObservableUpdateTrigger>()).update;
    }
}
