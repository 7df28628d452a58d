/*
 * Base for settings a zone applies to matching components. TryApplyProperty calls SetProperty only
 * when both components share one runtime type.
 */
using UnityEngine;

public abstract class Sellaria_Property : MonoBehaviour
{
	public void TryApplyProperty(Sellaria_Property ao_Property)
	{
		if ( IsEqual( ao_Property ) )
		{
			SetProperty(ao_Property);
		}
	}
	
	virtual protected bool IsEqual(Sellaria_Property ao_Property)
	{
		return (ao_Property.GetType() == GetType() );
	}
	
	protected abstract void SetProperty(Sellaria_Property ao_Property);
}
