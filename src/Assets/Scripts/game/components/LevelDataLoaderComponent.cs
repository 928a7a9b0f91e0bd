/*
 * Reads the "levels" text resource as XML and turns it into in-memory game data. XP prices come
 * from "global" property elements, world definitions from "univers" elements, and level
 * definitions, with their rows of blocs, from "level" elements. LoadLevels fills the two public
 * lists and the XP fields. The two lookup methods only search those lists, so they return null
 * until LoadLevels has run.
 */
using UnityEngine;
using System.Collections.Generic;

using System.Xml.Linq;
using System;
using System.Linq;

public class LevelDataLoaderComponent : MonoBehaviour {
	
	/// <summary>
	/// LoadLevels appends to this list and to m_UniversDefList without clearing them, so each call
	/// adds another copy of every definition.
	/// </summary>
	public List<LevelDefinition> m_LevelsDefList = new List<LevelDefinition>() ;
	public List<UniversDefinition> m_UniversDefList = new List<UniversDefinition>() ;

	internal int m_UnlockLevelWithXp;
	internal int m_MagicWandPrinceOnXp;
	internal int m_VideoGainOnXp;
	internal int m_StaminaPriceOnXp;
	internal int[] m_StarsPoint;
	
	/// <summary>
	/// Linear search that returns the first world whose zero-based ID matches, or null when none
	/// does.
	/// </summary>
	public UniversDefinition GetUniversById(int id){			
		
		foreach (UniversDefinition worldDef in m_UniversDefList )
		{
			if(worldDef.m_ID == id){
				return worldDef;
			}				
		}		
		return null;
			
	}
	
	/// <summary>
	/// A match needs both the level ID and the world ID, so equal level IDs in different worlds
	/// stay distinct. Both are zero-based, as stored by LoadLevels.
	/// </summary>
	public LevelDefinition GetLevelById(int levelId, int worldId){			
		
		foreach (LevelDefinition levelDef in m_LevelsDefList )
		{
			if(levelDef.m_ID == levelId && levelDef.m_UniversID == worldId){
				return levelDef;
			}				
		}		
		return null;
			
	}
	
	public void LoadLevels(){
		
		TextAsset ta = (TextAsset)Resources.Load("levels");
		
		var doc = XDocument.Parse(ta.text);
		// Every "global" element anywhere in the document is read, so if several set the same key,
		// the last one read wins.
		var levels = from ele in doc.Descendants("global") select ele;
		
		foreach(XElement levelElements in levels )
		{
			var propertiesLevelsResult = from ele in levelElements.Elements("property") select ele;
			
			foreach(XElement propertyElements in propertiesLevelsResult)
			{
				// Properties with no key are skipped, and keys not matched below are ignored.
				if(propertyElements.Attribute("key") == null )
				    continue;
					
				if(propertyElements.Attribute("key").Value.CompareTo("unlock_price_with_xp") == 0)
				{
					m_UnlockLevelWithXp =  int.Parse(propertyElements.Attribute("value").Value);
				}
				else
				if(propertyElements.Attribute("key").Value.CompareTo("video_gain_on_xp") == 0)
				{
					m_VideoGainOnXp =  int.Parse(propertyElements.Attribute("value").Value);
				}
				else
				if(propertyElements.Attribute("key").Value.CompareTo("magic_wand_price_on_xp") == 0)
				{
					m_MagicWandPrinceOnXp =  int.Parse(propertyElements.Attribute("value").Value);
				}
				else
				if(propertyElements.Attribute("key").Value.CompareTo("stamina_price_on_xp") == 0)
				{
					m_StaminaPriceOnXp =  int.Parse(propertyElements.Attribute("value").Value);
				}				
			}
		}
		
		levels = from ele in doc.Descendants("univers") select ele;
		
		foreach(XElement universElements in levels )
		{
			UniversDefinition worldDef = new UniversDefinition();
			// IDs in the XML are one-based and are stored zero-based, so id="1" becomes 0. A
			// missing id gives -1.
			worldDef.m_ID = universElements.Attribute("id") == null ? -1 : int.Parse(universElements.Attribute("id").Value)-1;
			worldDef.m_Name = universElements.Attribute("name") == null ? string.Empty : universElements.Attribute("name").Value;
			
			var propertiesLevelsResult = from ele in universElements.Elements("property") select ele;
			
			worldDef.Load(propertiesLevelsResult);			
			m_UniversDefList.Add(worldDef);
			
		}
		
		
		
		levels = from ele in doc.Descendants("level") select ele;
		
		foreach(XElement levelElements in levels )
		{
			LevelDefinition levelDefinition = new LevelDefinition();
			levelDefinition.m_ID = levelElements.Attribute("id") == null ? -1 : int.Parse(levelElements.Attribute("id").Value)-1;					
			levelDefinition.m_PowerUpCount = new Vector2(0,0);
			// The minimum and maximum power-up counts are stored in x and y. Either one defaults
			// to 0 when missing.
			levelDefinition.m_PowerUpCount.x = levelElements.Attribute("power_up_min") == null ? 0 : int.Parse(levelElements.Attribute("power_up_min").Value);
			levelDefinition.m_PowerUpCount.y = levelElements.Attribute("power_up_max") == null ? 0 : int.Parse(levelElements.Attribute("power_up_max").Value);			
			levelDefinition.m_Name = levelElements.Attribute("name") == null ? string.Empty : levelElements.Attribute("name").Value;
			
			// Shifted down by one like the world's own ID, so it can be compared with
			// UniversDefinition.m_ID in GetLevelById.
			levelDefinition.m_UniversID = levelElements.Attribute("univers_id") == null ? -1 : int.Parse(levelElements.Attribute("univers_id").Value)-1;
			
			var propertiesLevelsResult = from ele in levelElements.Elements("property") select ele;
			
			levelDefinition.Load(propertiesLevelsResult);			
			
			// Unlike the attributes, the stars and rows children have no fallback. Element returns
			// null when a child is absent, and the next query would then throw.
			XElement starsElement = levelElements.Element("stars");
			var PropertiesStarsResult = from ele in starsElement.Elements("property") select ele;			
			// The star properties go through the same Load call as the level's own properties,
			// adding to the same definition.
			levelDefinition.Load(PropertiesStarsResult);
			
			XElement rowsElement = levelElements.Element("rows");	
			var rows = from ele in rowsElement.Elements("row") select ele;
			
			foreach(XElement rowElement in rows)
			{
				LevelRowDefinition row = new LevelRowDefinition();
				// Row and bloc indices are kept as written, not shifted down like the IDs.
				row.m_Index = rowElement.Attribute("index") == null ? -1 : int.Parse(rowElement.Attribute("index").Value);
					
				var blocResult = from ele in rowElement.Elements("bloc") select ele;
				foreach(XElement blocResultElement in blocResult)
				{
					BlocDefinition bloc = new BlocDefinition();
					bloc.m_Index = blocResultElement.Attribute("index") == null ? -1 : int.Parse(blocResultElement.Attribute("index").Value);
					propertiesLevelsResult = from ele in blocResultElement.Elements("property") select ele;
					bloc.Load(propertiesLevelsResult);
					
					// The hit_ball value picks the bloc's material. "all" in any letter case, an
					// empty value or any other unmatched name gives Normal. Only the three exact
					// ball names give Fire, Ice or Energy.
					string str = bloc.GetConfigValue<string>("hit_ball");
					if (str.ToLower() == "all") {
						bloc.SetMaterialTye(EMaterialType.Normal);
					} else if (str == string.Empty)
                    {
                        bloc.SetMaterialTye(EMaterialType.Normal);
                    }
                    else if (str == "OBJ_Ball_Fire") {
                        bloc.SetMaterialTye(EMaterialType.Fire);
                    } else if (str == "OBJ_Ball_Ice") {
                        bloc.SetMaterialTye(EMaterialType.Ice);
                    } else if (str == "OBJ_Ball_Energy") {
                        bloc.SetMaterialTye(EMaterialType.Energy);
                    }
					else{
                        bloc.SetMaterialTye(EMaterialType.Normal);
                    }
					
					row.m_Blocs.Add(bloc);
					
					
				}
				
				// Each row is added after all its blocs, so rows and blocs keep document order.
				levelDefinition.m_Rows.Add(row);
				}
						
			m_LevelsDefList.Add(levelDefinition);
			
			}
					
		
		}
	
	}
