using System.Text.Json;

using UnityEngine;

namespace TalreLin.School.Storage
{
    public static class DataConsistencyUtility
    {
        /// <summary>
        /// Every value of the app model is an object's JSON; anything else is dropped from the store.
        /// </summary>
        public static bool CheckAppModel(string key, string json)
        {
            try
            {
                using (JsonDocument document = JsonDocument.Parse(json ?? ""))
                {
                    if (document.RootElement.ValueKind == JsonValueKind.Object)
                    {
                        return true;
                    }
                }
            }
            catch (JsonException)
            {
            }
            Debug.LogWarning("App model: inconsistent entry " + key + " dropped");
            return false;
        }
    }
}
