/*
 * LogOut only sends the browser to /Login through client-side navigation.
 */
using Microsoft.AspNetCore.Components;
using Blazored.SessionStorage;

namespace Beboerweb.Client.Services
{
    public class AppDataService
    {
        public static void LogOut(ISessionStorageService storage,
            NavigationManager navigationManager)
        {
            navigationManager.NavigateTo("/Login", false);
        }
    }
}
