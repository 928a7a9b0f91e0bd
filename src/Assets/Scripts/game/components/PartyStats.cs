/*
 * Holds one XP total, which starts at zero for each new instance.
 */
using UnityEngine;

public class PartyStats {	
public int m_Xp;
	public PartyStats () {
	m_Xp=0;
	}
}
