/*
 * An empty serializable settings class with no fields or behavior.
 */
using System;

namespace TalreLin.School.Hub.SessionGuidelines.BananaCode.Scripts
{
    [Serializable]
    public class BananaCodeSettings
    {
    }
}
