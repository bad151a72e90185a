/*
 * Holds a renderer and a transform reference, both hidden from the Inspector.
 */
using UnityEngine;

public class T4MBillBObjSC : MonoBehaviour
{
	[HideInInspector]
	public Renderer		Render;
	
	[HideInInspector]
	public Transform	Transf;
}
