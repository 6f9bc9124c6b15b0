// Stand-in for Cinemachine 2.x (camera rig asset): the lens values of a virtual camera, held only.
using System;

namespace Cinemachine
{
    [Serializable]
    public struct LensSettings
    {
        public float FieldOfView;
    }
}
