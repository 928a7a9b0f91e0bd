/*
 * A level as data: its ID, world ID, name, a Vector2 power-up count and its list of rows.
 */
using System.Collections.Generic;
using UnityEngine;

public class LevelDefinition :
    PropertiesContainer
{
    public int m_ID;
    public int m_UniversID;
    public string m_Name;
    public Vector2 m_PowerUpCount;
    public List<LevelRowDefinition> m_Rows = new List<LevelRowDefinition>();

    public LevelDefinition()
    {
    }
}
