using System.Collections.Generic;
using TalreLin.School.Core.Curriculum;
using TalreLin.School.Products;
using UnityEngine;

namespace TalreLin.School.Core.Activities.Sandbox
{
    public static class SandboxUtility
    {
        /// <summary>The product's resource "LabSandboxes": the sandboxes of the Labs screen.</summary>
        public class LabSandboxes : ScriptableObject
        {
            public List<ActivityInfo> sandboxes;
        }

        public static IEnumerable<IActivityInfo> GetLabScreenSandboxActivityInfos(IProductResourceLoader resourceLoader)
        {
            // Returns the asset's own list, not a copy. A List<ActivityInfo> passes as
            // IEnumerable<IActivityInfo> through covariance.
            return resourceLoader.Load<LabSandboxes>("LabSandboxes").sandboxes;
        }
    }
}
