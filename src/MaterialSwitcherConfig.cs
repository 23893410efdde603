using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Names of the materials that have an ultra-quality version of the same name (UltraGraphicsManager).
/// </summary>
public class MaterialSwitcherConfig : ScriptableObject {

	public List<string> materialNames;

	public bool IsOnList(string materialName) {
		return materialNames.Contains(materialName);
	}
}
