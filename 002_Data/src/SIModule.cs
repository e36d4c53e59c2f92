/*
 * An abstract MonoBehaviour base for the modules that keeps the options passed to Init for
 * subclasses to cast.
 */
using UnityEngine;

using QUAMEBEX.Data;

using Soomla;
using Soomla.Profile;

public abstract class SIModule : MonoBehaviour
{
	// Default options set
	protected SIModuleOptions m_options;

    protected SIModule()
	{
	}

	protected virtual void Init ( SIModuleOptions options )
	{
		m_options = options;
	}
}
