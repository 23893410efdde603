/*
 * A singleton built on PersistentManager that adds no members of its own.
 */
using UnityEngine;

public class PersistentStorage : PersistentManager<PersistentStorage> {
	
}
