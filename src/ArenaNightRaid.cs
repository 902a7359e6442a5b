/*
 * An empty MonoBehaviour whose Start and Update callbacks do nothing.
 */
using UnityEngine;
using UnityEngine.UI;

public class ArenaNightRaid : MonoBehaviour
{
	void Start()
    {
	}
	
	void Update()
    {
		
	}
}
