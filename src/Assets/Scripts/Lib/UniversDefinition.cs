/// <summary>
/// Data holder adding a name and an integer ID to PropertiesContainer.
/// </summary>
public class UniversDefinition :
    PropertiesContainer
{
    public string m_Name;
    public int m_ID;

    public UniversDefinition()
    {
    }
}
