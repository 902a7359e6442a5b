/*
 * Holds a fixed-size array of developer slots, each null until assigned.
 */
using UnityEngine;

public class DeveloperTeam
{
	public DeveloperDetails[] team;
	
	public DeveloperTeam(int nrMembers)
	{
		team = new DeveloperDetails[nrMembers];
	}
}
