/*
 * Serializable hub prefab set; activityCard is the card prefab that ActivityViewManager
 * instantiates.
 */
using System;
using UnityEngine;

namespace TalreLin.School.Hub
{
    [Serializable]
    public class HubPresset
    {
        [Tooltip("A CardConfigurator prefab")]
        public GameObject activityCard;
    }
}
