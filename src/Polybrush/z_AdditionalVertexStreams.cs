using UnityEngine;

namespace Polybrush
{
	/// <summary>
	/// A MonoBehavior component that allows setting the <see cref="UnityEngine.Rendering.VertexAttribute">Vertex Attributes</see> that should be streamed to a <see cref="UnityEngine.MeshRenderer"/>.
	/// </summary>
	[ExecuteInEditMode]
	public class z_AdditionalVertexStreams : MonoBehaviour
	{
		/// <summary>
		/// The mesh used as a source for the additional vertex streams. It can be null.
		/// </summary>
		public Mesh m_AdditionalVertexStreamMesh;

		MeshRenderer _meshRenderer;

		MeshRenderer meshRenderer
		{
			get
			{
				// Cached lazily, so calls made before Start, including in edit mode, still find
				// the renderer.
				if (_meshRenderer == null)
					_meshRenderer = gameObject.GetComponent<MeshRenderer>();
				return _meshRenderer;
			}
		}

		/// <summary>
		/// Runs in the editor too because of ExecuteInEditMode, re-applying the serialized mesh. A
		/// null mesh clears the streams.
		/// </summary>
		void Start()
		{
			SetAdditionalVertexStreamsMesh(m_AdditionalVertexStreamMesh);
		}

		/// <summary>
		/// Sets the additional vertex streams on the current <see cref="UnityEngine.MeshRenderer"/>.
		/// </summary>
		/// <param name="mesh">The mesh that will be used as input for the additional vertex streams</param>
		public void SetAdditionalVertexStreamsMesh(Mesh mesh)
		{
			// The field is stored as well so the choice is serialized and re-applied by Start.
			m_AdditionalVertexStreamMesh = mesh;
			meshRenderer.additionalVertexStreams = mesh;
		}
	}
}
