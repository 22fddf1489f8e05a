/*
 * Holds the player's name and guild name as two public serializable strings.
 */
using GameSparks.Core;
using UnityEngine;
using GameSparks.Api.Requests;
using GameSparks.Api.Responses;

namespace Game.Backend.DataModels
{
    [System.Serializable]
    public class PersonalData
    {
        public string PlayerName, GuildName;
    }
}
