/*
 * Loads "config.txt" from StreamingAssets when the scene starts. SetConfigProperties applies each
 * name/value pair to field of view, mouse sensitivity or target frame rate, and stores each in
 * PlayerPrefs. Loading does not apply anything, so SetConfigProperties must be called after Start.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Survival.Player
{
    public class PlayerConfiguration : MonoBehaviour
    {
        public List<Config> Configuration = new List<Config>();

        private void Start()
        {
            // Unity ignores targetFrameRate while vSync is on, so vSync is turned off here so that
            // LockFrameRate can take effect.
            QualitySettings.vSyncCount = 0;

            Configuration = LoadConfig.ParseConfigurations(LoadConfig.ParseFile("config.txt"));
        }
        
        public void SetConfigProperties()
        {
            foreach (Config conf in Configuration)
            {
                SetConfig(conf.varName, conf.value);
            }
        }

        public void SetConfig(string _varName, string _value)
        {
            // int.Parse runs before the name is checked, so every line needs an integer value,
            // even one with an unknown name, or a FormatException is thrown. Names not listed
            // below are ignored.
            int newValue = int.Parse(_value);

            switch(_varName)
            {
                case ("FieldOfView"):
                    {
                        // Each setting is written to PlayerPrefs and then read back, so the stored
                        // value and the applied value match.
                        PlayerPrefs.SetInt("FieldOfView", newValue);
                        GetComponent<PlayerMovement>().MainCamera.fieldOfView = PlayerPrefs.GetInt("FieldOfView");
                        break;
                    }
                case ("Sensitivity"):
                    {
                        PlayerPrefs.SetInt("Sensitivity", newValue);
                        GetComponent<PlayerMovement>().MouseSensitivity = PlayerPrefs.GetInt("Sensitivity");
                        break;
                    }
                case ("LockFrameRate"):
                    {
                        PlayerPrefs.SetInt("LockFrameRate", newValue);
                        Application.targetFrameRate = PlayerPrefs.GetInt("LockFrameRate");
                        break;
                    }
            }
           
        }
    }
}
