// Stands in for the Simple Waypoint System's splineMove: moves its object along waypoints (the
// children of pathContainer, or a given point list) at `speed` units per second, facing the way
// it goes, and calls the OnComplete callback at the last point.
using System;
using UnityEngine;

namespace SWS
{
    public class splineMove : MonoBehaviour
    {
        public Transform pathContainer;
        public float speed = 5f;

        private Vector3[] m_v3Points;
        private int m_iNext;
        private float m_fPauseLeft;
        private Action m_AcComplete;

        public void OnComplete(Action callback)
        {
            m_AcComplete = callback;
        }

        // Starts at the pathContainer child with this index and runs to the last one.
        public void StartMove(int point)
        {
            Vector3[] points = new Vector3[pathContainer.childCount];
            for (int i = 0; i < points.Length; i++)
            {
                points[i] = pathContainer.GetChild(i).position;
            }
            Begin(points, point);
        }

        public void StartMove(Vector3[] points)
        {
            Begin(points, 0);
        }

        public void ChangeSpeed(float value)
        {
            speed = value;
        }

        public void Pause(float seconds)
        {
            m_fPauseLeft = seconds;
        }

        private void Begin(Vector3[] points, int start)
        {
            m_v3Points = points;
            m_iNext = start + 1;
            m_fPauseLeft = 0f;
            if (start < points.Length)
            {
                transform.position = points[start];
            }
        }

        void Update()
        {
            if (m_v3Points == null)
            {
                return;
            }
            if (m_fPauseLeft > 0f)
            {
                m_fPauseLeft -= Time.deltaTime;
                return;
            }
            float fStep = speed * Time.deltaTime;
            while (m_iNext < m_v3Points.Length)
            {
                Vector3 v3To = m_v3Points[m_iNext] - transform.position;
                float fDist = v3To.magnitude;
                if (fDist > 0f)
                {
                    transform.rotation = Quaternion.LookRotation(v3To);
                }
                if (fDist > fStep)
                {
                    transform.position += v3To * (fStep / fDist);
                    return;
                }
                transform.position = m_v3Points[m_iNext];
                fStep -= fDist;
                m_iNext++;
            }
            m_v3Points = null;
            if (m_AcComplete != null)
            {
                m_AcComplete();
            }
        }
    }
}
