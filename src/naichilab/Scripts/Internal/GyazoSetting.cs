/*
 * ScriptableObject asset, created from the editor's asset menu, that stores an access token
 * string.
 */
using UnityEngine;

namespace naichilab.Scripts.Internal
{
	/// <summary>
	/// GyazoのAccessToken格納用ScriptableObject
	/// </summary>
    [CreateAssetMenu(menuName = "GyazoUploader/Create GyazoSetting Asset")]
    public sealed class GyazoSetting : ScriptableObject
	{
		public string GyazoAccessToken;
	}

}
