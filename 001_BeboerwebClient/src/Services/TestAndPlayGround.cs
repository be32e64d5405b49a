/*
 * Static helpers return a 20-character random string of uppercase letters and digits, and the
 * current local time formatted with the current culture.
 */
using System;
using System.Linq;

using Microsoft.JSInterop;
using Microsoft.AspNetCore.Components;
using System.Net.Http.Json;
using System.Net.Http;
using System.Security.Cryptography;
using System.Text.Json;
using Beboerweb.Shared.Models.Eltevia;
using Beboerweb.Shared.Models.MiscObjects;

namespace Beboerweb.Client.Services
{
    public class TestAndPlayGround
    { 
		public static string randomString()
		{
			Random random = new Random();
			// Repeats the 36-character alphabet 20 times and picks one random character from each
			// copy, which gives exactly 20 characters.
			return new string(Enumerable.Repeat("ABCDEFGHIJKLMNOPQRSTUVWXYZ0123456789", 20).Select(s => s[random.Next(s.Length)]).ToArray());
		}

		public static string dateString()
        {
			return DateTime.Now.ToString();
        }
	}
}
