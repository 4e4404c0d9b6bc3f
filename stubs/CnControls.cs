// Stand-in for CnControls, a third-party on-screen joystick package that no registry serves: only the
// two calls that the scripts make. With no on-screen control on screen the real package falls back to
// the engine's input, and so does this one, reading the engine stand-in's Input.
using UnityEngine;

namespace CnControls
{
    public static class CnInputManager
    {
        public static bool GetButtonDown(string buttonName) => Input.GetButtonDown(buttonName);
        public static float GetAxis(string axisName) => Input.GetAxis(axisName);
    }
}
