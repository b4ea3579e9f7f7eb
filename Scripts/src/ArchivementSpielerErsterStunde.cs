/*
 * Component that destroys itself as soon as it starts.
 */
using UnityEngine;
using System;

public class ArchivementSpielerErsterStunde : MonoBehaviour {

	public DateTime releaseTime = new DateTime(2015,2,18);

	void Start () {
		Destroy(this);
	}

}
