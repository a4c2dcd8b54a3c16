// Stands in for the treatments (A/B test) service: the account's treatments are read from <persistentDataPath>/treatments/<account>.json,
// a JSON object of treatment name to variant; a missing file is the service not being reachable.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;

namespace TalreLin.Treatments
{
    public class TreatmentsManager
    {
        private string accountId;

        public void SetAccountID(string accountId)
        {
            this.accountId = accountId;
        }

        public UniTask<string> GetTreatmentAsync(string treatment, CancellationToken token)
        {
            var path = Path.Combine(Application.persistentDataPath, "treatments", accountId + ".json");
            if (!File.Exists(path))
            {
                throw new Exception("Treatments service not reachable: no " + path);
            }
            var treatments = JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(path));
            return UniTask.FromResult(treatments.TryGetValue(treatment, out var variant) ? variant : null);
        }
    }
}
