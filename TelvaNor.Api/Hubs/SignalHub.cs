/*
 * A SignalR hub that lets a client join a group named after a signal id, so server code can target
 * only connections following that signal.
 */
using System;
using System.Threading.Tasks;
using Microsoft.AspNetCore.SignalR;
using Microsoft.Extensions.Logging;
using Newtonsoft.Json;
using TelvaNor.Common.Entities.Setting;
using TelvaNor.Common.Entities.Signals;
using TelvaNor.Common.Entities.User;
using TelvaNor.Api.Data;
using Microsoft.EntityFrameworkCore;
using Microsoft.AspNetCore.Http;
using Microsoft.AspNetCore.Identity;
using Microsoft.AspNetCore.Mvc;

namespace TelvaNor.Api.Hubs
{
    public class SignalHub : Hub
    {
        public async Task AddToSignalRoom(int signalId)
        {
            // The group name is the id as text, so 42 becomes "42".
            await Groups.AddToGroupAsync(Context.ConnectionId, signalId.ToString());
        }
    }
}
