// Stands in for the user backend: the signed-in account's claims are read from <persistentDataPath>/claims/<account>.json,
// a JSON array like [{"Id":"1"}]; a missing file is the backend not being reachable.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;
using System.Threading;
using Cysharp.Threading.Tasks;
using UnityEngine;
using VALROVIA.LoginAccess;

namespace VALROVIA.Backend
{
    public class BackendNetworkException : Exception
    {
        public BackendNetworkException(string message) : base(message)
        {
        }
    }
}

namespace VALROVIA.Backend.UserBackend
{
    public class ClaimInfo
    {
        public string Id { get; set; }
    }

    public interface IClaimService
    {
        UniTask<List<ClaimInfo>> GetClaimsInfo(CancellationToken token);
    }

    public class ClaimService : IClaimService
    {
        private readonly ILoginAccessController loginAccessController;

        public ClaimService(ILoginAccessController loginAccessController)
        {
            this.loginAccessController = loginAccessController;
        }

        public UniTask<List<ClaimInfo>> GetClaimsInfo(CancellationToken token)
        {
            var path = Path.Combine(Application.persistentDataPath, "claims", loginAccessController.CurrentUser.Id + ".json");
            if (!File.Exists(path))
            {
                throw new BackendNetworkException("Backend not reachable: no " + path);
            }
            return UniTask.FromResult(JsonSerializer.Deserialize<List<ClaimInfo>>(File.ReadAllText(path)));
        }
    }
}
