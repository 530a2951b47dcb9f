/*
 * An Image that rebuilds its mesh normally and then measures it. It finds the smallest and largest
 * uv0 over the generated vertices and sends them to its own material copy as _UVRanges: the
 * minimum u and v, then the width and height of the range.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

namespace H.Framework.Windows.Shaders
{
	public class WindowGradientHelper : Image
	{
		public bool shouldRecalculateInEditMode;

		protected override void Awake()
		{
			base.Awake();
			// Each image writes its UV ranges to its own copy, so images sharing a material keep their own.
			material = new Material(material);
		}

		protected override void OnPopulateMesh(VertexHelper toFill)
		{
			base.OnPopulateMesh(toFill);
			CalculateUVRanges(toFill);
		}

		private void CalculateUVRanges(VertexHelper vertexHelper)
		{
			var vertices = new List<UIVertex>();
			vertexHelper.GetUIVertexStream(vertices);
			// The bounds start inverted, so the first vertex always replaces the minimums.
			var uvRanges = new Vector4(float.MaxValue, float.MaxValue, float.MinValue, float.MinValue);

			foreach (var vertex in vertices)
			{
				var uv = vertex.uv0;
				if (uv.x < uvRanges.x)
				{
					uvRanges.x = uv.x;
				}
				else if (uv.x > uvRanges.z)
				{
					uvRanges.z = uv.x;
				}

				if (uv.y < uvRanges.y)
				{
					uvRanges.y = uv.y;
				}
				else if (uv.y > uvRanges.w)
				{
					uvRanges.w = uv.y;
				}
			}

			// The last two components become spans: u from 0.25 to 0.75 gives x 0.25 and z 0.5.
			uvRanges.z = uvRanges.z - uvRanges.x;
			uvRanges.w = uvRanges.w - uvRanges.y;
			material.SetVector("_UVRanges", uvRanges);
		}
	}
}
