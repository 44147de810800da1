// Stand-in for UnityEngine.UI.GridLayoutGroup: lays its active children out in cells of cellSize with
// spacing between them, left to right and top to bottom from its top-left corner, in LateUpdate when
// the children, the settings or its width have changed (and when enabled).
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

namespace UnityEngine.UI
{
    public class GridLayoutGroup : UIBehaviour
    {
        public enum Constraint { Flexible, FixedColumnCount, FixedRowCount }

        int m_signature;

        public Vector2 cellSize { get; set; } = new Vector2(100f, 100f);
        public Vector2 spacing { get; set; } = Vector2.zero;
        public Constraint constraint { get; set; }
        public int constraintCount { get; set; } = 2;

        void OnEnable()
        {
            m_signature = 0;
        }

        void LateUpdate()
        {
            List<RectTransform> items = new List<RectTransform>();
            RectTransform self = transform as RectTransform;
            float width = self != null ? self.rect.width : 0f;
            int signature = HashCode.Combine(cellSize.x, cellSize.y, spacing.x, spacing.y, constraint, constraintCount, width);
            foreach (Transform child in transform)
            {
                if (!(child is RectTransform rt) || !child.gameObject.activeSelf) continue;
                items.Add(rt);
                signature = HashCode.Combine(signature, child.gameObject.GetInstanceID());
            }
            if (signature == m_signature) return;
            m_signature = signature;

            int columns;
            if (constraint == Constraint.FixedColumnCount) columns = constraintCount;
            else if (constraint == Constraint.FixedRowCount) columns = (items.Count + constraintCount - 1) / Math.Max(1, constraintCount);
            else columns = (int)Math.Floor((width + spacing.x + 0.001f) / (cellSize.x + spacing.x));
            columns = Math.Max(1, columns);
            // Cells always start at the top-left corner with no padding; Unity's grid also applies
            // padding, startCorner, startAxis and childAlignment, none of which this stub has.
            for (int i = 0; i < items.Count; i++)
            {
                RectTransform rt = items[i];
                int col = i % columns, row = i / columns;
                rt.anchorMin = new Vector2(0f, 1f);
                rt.anchorMax = new Vector2(0f, 1f);
                rt.sizeDelta = cellSize;
                rt.anchoredPosition = new Vector2(col * (cellSize.x + spacing.x) + cellSize.x * rt.pivot.x,
                    -(row * (cellSize.y + spacing.y) + cellSize.y * (1f - rt.pivot.y)));
            }
        }
    }
}
