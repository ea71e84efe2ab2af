// Plain stand-in for Cinemachine: camera data holders; no camera is rendered.
using UnityEngine;

namespace Cinemachine
{
    /// <summary>
    /// GetCinemachineComponent creates and keeps a missing component in this stub, unlike
    /// Cinemachine, which returns null.
    /// </summary>
    public class CinemachineVirtualCamera : MonoBehaviour
    {
        public int Priority = 10;
        CinemachineComponentBase body;

        public T GetCinemachineComponent<T>() where T : CinemachineComponentBase, new()
        {
            if (!(body is T)) body = new T();
            return (T)body;
        }
    }

    public class CinemachineComponentBase { }

    public class CinemachineTransposer : CinemachineComponentBase
    {
        public Vector3 m_FollowOffset;
    }
}
