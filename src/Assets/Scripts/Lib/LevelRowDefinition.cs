/*
 * One row of a level: an index and its list of bloc definitions.
 */
using System.Collections.Generic;

public class LevelRowDefinition
{
    public int m_Index;
    public List<BlocDefinition> m_Blocs = new List<BlocDefinition>();

    public LevelRowDefinition()
    {
    }
}
