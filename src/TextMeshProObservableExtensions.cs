using System;
using TMPro;
using UniRx;

/// <summary>
/// SubscribeToText for TextMeshPro labels (UniRx has it for Text only).
/// </summary>
public static class TextMeshProObservableExtensions
{
    public static IDisposable SubscribeToText<T>(this IObservable<T> source, TextMeshProUGUI text)
    {
        return source.Subscribe(value => text.text = value.ToString());
    }
}
