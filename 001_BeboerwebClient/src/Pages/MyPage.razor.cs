/*
 * Sends any visit to /mypage to the root menu page as soon as the component initializes.
 */
using Microsoft.AspNetCore.Components;

namespace Beboerweb.Client.Pages
{
    [Route("/mypage")]
    public class MyPage : ComponentBase
    {
        [Inject]
        private NavigationManager nav { get; set; }

        protected override void OnInitialized()
        {
            nav.NavigateTo("/", false);
        }
    }
}
