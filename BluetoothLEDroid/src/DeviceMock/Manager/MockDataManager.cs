/*
 * Saves mock device data to a text file of key=value lines in the personal folder and reads it
 * back into the same objects through reflection. SaveMockData writes the top-level properties
 * without a prefix, then the active-program and configuration-file objects under section headers
 * with tag prefixes. LoadMockData uses those prefixes to send each value back to the right object.
 * Round trips work only while both methods share the two tag fields and the property names.
 */
using System;
using System.IO;
using System.Reflection;
using BluetoothLE.Core.DeviceMock.Data;
using BluetoothLE.Core.DeviceMock.Manager;

namespace BluetoothLE.Droid.DeviceMock.Manager
{
    internal class MockDataManager : IMockDataManager
    {
        public string ConfigPath { get; set; } = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.Personal), "MockConfig.txt");
        public IMockData MockData { get; private set; }

        /// <summary>
        /// Key prefix used by both loading and saving, so changing it here changes both sides
        /// together.
        /// </summary>
        private string _activeProgramInfoTag = "ActiveProgramInfo_";
        private string _configurationFileTag = "ConfigurationFile_";

        public MockDataManager()
        {
            MockData = new MockData();
        }

        public void LoadMockData()
        {
            try
            {
                if (!File.Exists(ConfigPath))
                {
                    return;
                }

                var lines = File.ReadAllLines(ConfigPath);

                foreach (var line in lines)
                {
                    // Lines that do not split into exactly two parts are skipped, including
                    // section headers, blank lines and any value that contains '='.
                    var keyValueSplit = line.Split('=');

                    if (keyValueSplit.Length == 2)
                    {
                        var key = keyValueSplit[0];
                        var value = keyValueSplit[1];

                        if (key.StartsWith(_activeProgramInfoTag))
                        {
                            SetProperty(key, value, _activeProgramInfoTag, MockData.ActiveProgramInfo);
                        }
                        else if (key.StartsWith(_configurationFileTag))
                        {
                            SetProperty(key, value, _configurationFileTag, MockData.ConfigurationFile);
                        }
                        else
                        {
                            // Unprefixed keys go to the top-level object, and unknown names are
                            // dropped in SetProperty.
                            SetProperty(key, value, "", MockData);
                        }
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        public bool SaveMockData()
        {
            var streamWrite = new StreamWriter(ConfigPath);
            try
            {
                if (!File.Exists(ConfigPath))
                {
                    File.Create(ConfigPath);
                }

                WriteValuesWithTag(streamWrite, "", MockData);
                streamWrite.WriteLine("\n[ActiveProgramInfo]");
                WriteValuesWithTag(streamWrite, _activeProgramInfoTag, MockData.ActiveProgramInfo);
                streamWrite.WriteLine("\n[ConfigurationFile]");
                WriteValuesWithTag(streamWrite, _configurationFileTag, MockData.ConfigurationFile);
            }
            catch (Exception)
            {
                return false;
            }
            finally
            {
                streamWrite.Close();
            }
            return true;
        }

        /// <summary>
        /// Strips the tag to get the property name, so "ConfigurationFile_X=5" sets X on the
        /// configuration-file object. Only string, bool, byte and uint properties are assigned, and
        /// other types are left unchanged.
        /// </summary>
        private void SetProperty(string key, string value, string tag, object data)
        {
            var prop = data.GetType().GetProperty(key.Remove(0, tag.Length));

            if (prop == null)
            {
                return;
            }

            if (prop.PropertyType == typeof(string))
            {
                prop.SetValue(data, value);
            }
            else if (prop.PropertyType == typeof(bool))
            {
                // A failed parse still assigns the default, so "yes" becomes false and "300"
                // becomes byte 0.
                bool.TryParse(value, out bool x);
                prop.SetValue(data, x);
            }
            else if (prop.PropertyType == typeof(byte))
            {
                byte.TryParse(value, out byte x);
                prop.SetValue(data, x);
            }
            else if (prop.PropertyType == typeof(uint))
            {
                uint.TryParse(value, out uint x);
                prop.SetValue(data, x);
            }
        }

        private void WriteValuesWithTag(StreamWriter streamWrite, string tag, object data)
        {
            var props = data.GetType().GetProperties();

            foreach (var prop in props)
            {
                // The nested objects are skipped here because SaveMockData writes each one
                // separately in its own prefixed section.
                if (prop.PropertyType != typeof(IMockActiveProgramInfoData) && prop.PropertyType != typeof(IMockConfigurationFileData))
                {
                    // The value is written as its string form, and a null value writes an empty
                    // value after '='.
                    streamWrite.WriteLine(tag + prop.Name + "=" + prop.GetValue(data));
                }
            }
        }
    }
}
