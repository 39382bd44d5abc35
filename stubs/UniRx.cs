// Stand-in for UniRx: ReactiveProperty, ObserveEveryValueChanged polled by the player loop,
// Subscribe with an action, Button.OnClickAsObservable, and AddTo.
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace UniRx
{
    public struct Unit { }

    public class ReactiveProperty<T>
    {
        /// <summary>
        /// Setting Value notifies no one and nothing can subscribe to it, unlike UniRx's observable
        /// ReactiveProperty.
        /// </summary>
        public T Value { get; set; }
        public ReactiveProperty() { }
        public ReactiveProperty(T initialValue) { Value = initialValue; }
        public override string ToString() => Value == null ? "(null)" : Value.ToString();
    }

    internal sealed class Disposable : IDisposable
    {
        private readonly Action dispose;
        public Disposable(Action dispose) { this.dispose = dispose; }
        public void Dispose() => dispose();
    }

    internal sealed class Observable<T> : IObservable<T>
    {
        private readonly Func<Action<T>, IDisposable> subscribe;
        public Observable(Func<Action<T>, IDisposable> subscribe) { this.subscribe = subscribe; }
        public IDisposable Subscribe(IObserver<T> observer) => subscribe(observer.OnNext);
    }

    internal sealed class Observer<T> : IObserver<T>
    {
        private readonly Action<T> onNext;
        public Observer(Action<T> onNext) { this.onNext = onNext; }
        public void OnNext(T value) => onNext(value);
        /// <summary>
        /// Errors are only logged, where UniRx's Subscribe with just an onNext rethrows them.
        /// </summary>
        public void OnError(Exception error) => Debug.LogException(error);
        public void OnCompleted() { }
    }

    public static class ObservableExtensions
    {
        public static IDisposable Subscribe<T>(this IObservable<T> source, Action<T> onNext) => source.Subscribe(new Observer<T>(onNext));

        /// <summary>Gives the value at subscribe, then checks it once a frame and gives each change.</summary>
        public static IObservable<TProperty> ObserveEveryValueChanged<TSource, TProperty>(this TSource source, Func<TSource, TProperty> propertySelector) where TSource : class =>
            new Observable<TProperty>(onNext =>
            {
                var last = propertySelector(source);
                bool live = true;
                onNext(last);
                PlayerLoop.EveryFrame(() =>
                {
                    // Polling stops only on dispose, where UniRx also stops once a Unity object
                    // source is destroyed.
                    if (!live) return false;
                    var now = propertySelector(source);
                    if (!EqualityComparer<TProperty>.Default.Equals(now, last)) onNext(last = now);
                    return true;
                });
                return new Disposable(() => live = false);
            });

        public static IObservable<Unit> OnClickAsObservable(this Button button) =>
            new Observable<Unit>(onNext =>
            {
                button.onClick.AddListener(() => onNext(new Unit()));
                // Disposing leaves the click listener in place, where UniRx removes it.
                return new Disposable(() => { });
            });
    }

    /// <summary>Disposes what was added to its GameObject when that is destroyed.</summary>
    internal sealed class ObservableDestroyTrigger : MonoBehaviour
    {
        internal readonly List<IDisposable> disposables = new List<IDisposable>();
        private void OnDestroy() => disposables.ForEach(d => d.Dispose());
    }

    public static class DisposableExtensions
    {
        public static T AddTo<T>(this T disposable, Component gameObjectComponent) where T : IDisposable
        {
            var trigger = gameObjectComponent.GetComponent<ObservableDestroyTrigger>() ?? gameObjectComponent.gameObject.AddComponent<ObservableDestroyTrigger>();
            trigger.disposables.Add(disposable);
            return disposable;
        }
    }
}

namespace UniRx.Triggers { internal static class Namespace { } }
