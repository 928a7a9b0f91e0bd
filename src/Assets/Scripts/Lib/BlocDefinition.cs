/// <summary>
/// One bloc entry holding an index and a material type, plus whatever the PropertiesContainer base
/// holds.
/// </summary>
public class BlocDefinition :
    PropertiesContainer
{
    public int m_Index;
    private EMaterialType m_MaterialType;

    public BlocDefinition()
    {
    }

    public void SetMaterialTye(EMaterialType materialType)
    {
        m_MaterialType = materialType;
    }

    public EMaterialType GetMaterialType()
    {
        return m_MaterialType;
    }
}
