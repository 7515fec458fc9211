/*
 * Wrapper that JsonUtility fills with the array of barrier records.
 */
using UnityEngine;

public class BarriersBaseData {
    public BarrierBaseData[] barriers;
}
