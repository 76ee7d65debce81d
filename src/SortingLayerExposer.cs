/*
 * Copies SortingLayerName and SortingOrder onto this object's MeshRenderer when UpdateSortingLayer
 * runs; the component also runs in edit mode.
 */
using UnityEngine;
using Vexe.Runtime.Types;

[ExecuteInEditMode]
public class SortingLayerExposer : BaseBehaviour
{
    [Show]
    private void UpdateSortingLayer() {
        gameObject.GetComponent<MeshRenderer>().sortingLayerName = SortingLayerName;
        gameObject.GetComponent<MeshRenderer>().sortingOrder = SortingOrder;
    }
    public int SortingOrder;
    public string SortingLayerName = "Default";
}
