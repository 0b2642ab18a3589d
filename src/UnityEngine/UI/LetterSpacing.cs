/*
 * Adds letter spacing to a UI Text by moving mesh vertices. ModifyMesh pulls the triangle stream,
 * and ModifyVertices shifts each character's six vertices right by a multiple of a size-scaled
 * offset. For centred or right alignment, each line is first moved back so it stays aligned. The
 * spacing setter marks the vertices dirty so the mesh is rebuilt.
 */
using System.Collections.Generic;
using UnityEngine.UI;
using UnityEngine;

namespace UnityEngine.UI
{
	[AddComponentMenu("UI/Effects/Letter Spacing", 14)]
    public class LetterSpacing : BaseMeshEffect
    {
        [SerializeField] private float m_spacing = 0f;

        protected LetterSpacing() { }

        public float spacing
    	{
    		get { return m_spacing; }
    		set 
			{ 
    			// An unchanged value returns early, so no needless mesh rebuild is requested.
    			if (m_spacing == value)
    				return;
    			m_spacing = value;
    			if (graphic != null)
    				graphic.SetVerticesDirty();
    		}
    	}

        public override void ModifyMesh(VertexHelper vh)
        {
            if (!IsActive())
            {
                return;
            }

            // The vertex stream is a flat triangle list; clearing the helper and adding the edited
            // list back replaces the mesh wholesale.
            var verts = new List<UIVertex>();
            vh.GetUIVertexStream(verts);

            ModifyVertices(verts);
            
            vh.Clear();
            vh.AddUIVertexTriangleStream(verts);
        }

		public void ModifyVertices(List<UIVertex> verts)
		{
            if (!IsActive())
            {
                return;
            }

			var text = this.GetComponent<Text>();
			if (text == null) {
                Debug.LogWarning("LetterSpacing: Missing Text component");
                return;
			}

            var strings = text.text.Split('\n');


		    Vector3 pos;

		    // The spacing is in hundredths of the font size: spacing 10 at font size 40 gives 4
		    // units per letter.
		    float letterOffset = spacing * text.fontSize / 100;
		    float alignmentFactor;
            switch (text.alignment)
		    {
		        case TextAnchor.LowerLeft:
		        case TextAnchor.MiddleLeft:
		        case TextAnchor.UpperLeft:
		            alignmentFactor = 0;
		            break;
		        case TextAnchor.LowerCenter:
		        case TextAnchor.MiddleCenter:
		        case TextAnchor.UpperCenter:
		            alignmentFactor = 0.5f;
		            break;
		        case TextAnchor.LowerRight:
		        case TextAnchor.MiddleRight:
		        case TextAnchor.UpperRight:
		            alignmentFactor = 1f;
		            break;
		        default:
		            alignmentFactor = 0;
		            break;
		    }

		    int idx = 0;
            for (int j = 0; j < strings.Length; j++)
		    {
                string line = strings[j];
		        // Centred and right-aligned lines are moved back by part of their total growth.
		        // For a centred line of 5 letters at offset 4, lineOffset is 4 × 4 × 0.5 = 8, so
		        // the letters shift by −8, −4, 0, 4 and 8.
		        float lineOffset = (line.Length - 1) * letterOffset * alignmentFactor;

                for (int i = 0; i < line.Length; ++i)
		        {
		            // Each character takes two triangles, so six consecutive vertices.
		            int startIndex = idx * 6;
		            int index1 = idx * 6 + 1;
		            int index2 = idx * 6 + 2;
		            int index3 = idx * 6 + 3;
		            int index4 = idx * 6 + 4;
		            int index5 = idx * 6 + 5;

		            // Stops once the stream has fewer vertices than the characters counted so far.
		            if (index5 > verts.Count - 1)
		            {
		                return;
		            }

		            UIVertex v1 = verts[startIndex];
		            UIVertex v2 = verts[index1];
		            UIVertex v3 = verts[index2];
		            UIVertex v4 = verts[index3];
		            UIVertex v5 = verts[index4];
		            UIVertex v6 = verts[index5];

		            pos = Vector3.right * (letterOffset * i - lineOffset);

		            v1.position += pos;
		            v2.position += pos;
		            v3.position += pos;
		            v4.position += pos;
		            v5.position += pos;
		            v6.position += pos;

		            verts[startIndex] = v1;
		            verts[index1] = v2;
		            verts[index2] = v3;
		            verts[index3] = v4;
		            verts[index4] = v5;
		            verts[index5] = v6;
		            idx++;
		        }

                // The line break has a quad of its own.
                idx++;
		        
		    }
		}
    }
}
