/// <summary>
/// Plain C# singleton, created on first use.
/// </summary>
public abstract class AbstractSingleton<T> where T : AbstractSingleton<T>, new()
{
    private static T instance;

    public static T Instance => instance ??= new T();
}
