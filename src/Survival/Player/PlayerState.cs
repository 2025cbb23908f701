/*
 * Shows or hides the mouse cursor, starting hidden and locked. IsLocked true means the cursor is
 * visible and free, and false means it is hidden and locked.
 */
using UnityEngine;

namespace Survival.Player
{
    public class PlayerState : Photon.MonoBehaviour
    {
        public bool IsLocked { get; protected set; }
        
        void Start()
        {
            SetCursor(false);
        }

        public void SetCursor(bool _value)
        {
            IsLocked = _value;

            switch (IsLocked)
            {
                case false:
                    Cursor.visible = false;
                    Cursor.lockState = CursorLockMode.Locked;
                    break;
                case true:
                    Cursor.visible = true;
                    Cursor.lockState = CursorLockMode.None;
                    break;
            }
        }
    }
}
