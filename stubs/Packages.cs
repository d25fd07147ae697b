// Stand-ins for the asset packages the scripts use, not the packages: SWS's splineMove and
// BezierPathManager as plain fields (nothing moves the lift along its path), ControlFreak2's
// CF2Input with axes that the host sets for one frame, the DG.Tweening namespace (nothing of it is
// called) and the Android Status type that GPGSIds.cs names.
using System.Collections.Generic;
using UnityEngine;

namespace SWS
{
    public class BezierPathManager : MonoBehaviour
    {
    }

    public class splineMove : MonoBehaviour
    {
        public BezierPathManager pathContainer;
        public float speed;
    }
}

namespace ControlFreak2
{
    public static class CF2Input
    {
        internal static readonly Dictionary<string, float> axes = new Dictionary<string, float>();

        public static float GetAxis(string name)
        {
            return axes.GetValueOrDefault(name);
        }

        /// <summary>
        /// Set by the host: the axis holds this value until the end of the current frame.
        /// </summary>
        public static void SetAxis(string name, float value)
        {
            axes[name] = value;
        }
    }
}

namespace DG.Tweening
{
    public static class DOTween
    {
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }
}
