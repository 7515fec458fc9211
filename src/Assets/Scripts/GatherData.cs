/*
 * Holds one gather record: an id, three item fields and a tool.
 */
using UnityEngine;

[System.Serializable]
public class GatherBaseData {
	public int id;
	public int i1;
	public int i2;
	public int i3;
	public int tool;
}
