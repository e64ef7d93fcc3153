/*
 * Base component whose virtual SetData, OnDestroy and SetPanelDepth do nothing unless overridden.
 */
using UnityEngine;

public class WrapItemBase : MonoBehaviour {

	public virtual void SetData (object data) {
	
	}
	
	public virtual void OnDestroy() {
	
	}

	public virtual void SetPanelDepth(int depth)
	{
		
	}
}
