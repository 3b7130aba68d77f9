/*
 * Defines a Unity asset that stores a sprite, a shared mesh, shared materials and a hidden API
 * version number. Code outside the class can read the sprite and mesh but cannot replace them.
 */
using UnityEngine;

namespace Anima2D
{
	public class SpriteMesh : ScriptableObject
	{
        /// <summary>
        /// Version constant kept beside the serialized m_ApiVersion field.
        /// </summary>
        public const int api_version = 4;

        [SerializeField][HideInInspector]
		private int m_ApiVersion;

		[SerializeField]
		private Sprite m_Sprite;

        [SerializeField]
		private Mesh m_SharedMesh;

        [SerializeField][HideInInspector]
        private Material[] m_SharedMaterials;

        public Sprite sprite
		{
			get { return m_Sprite; }
			private set
			{
				m_Sprite = value;
			}
		}

        public Mesh sharedMesh
        {
			get { return m_SharedMesh; }
			private set
            {
				m_SharedMesh = value;
            }
        }
	}
}
