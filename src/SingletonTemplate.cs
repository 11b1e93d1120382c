/// <summary>
/// The same single instance as TSingleton, under the name that the ad calls use.
/// </summary>
public class SingletonTemplate<T> : TSingleton<T> where T : class, new()
{
}
