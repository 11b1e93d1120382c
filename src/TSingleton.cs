/// <summary>
/// One instance of T, made on first use.
/// </summary>
public class TSingleton<T> where T : class, new()
{
    private static T m_Instance = null;

    public static T Instance
    {
        get
        {
            if (m_Instance == null)
            {
                m_Instance = new T();
            }

            return m_Instance;
        }
    }
}
