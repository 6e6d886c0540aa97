/*
 * Holds an evolution level with the level and count it requires.
 */
using UnityEngine;

public class PetEvolutionData
{
	public int m_EvolutionLevel = 0;
	public int m_RequiredLevel = 0;
	public int m_RequiredCount = 0;
}
