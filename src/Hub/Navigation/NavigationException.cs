/*
 * Exception for a failed screen change, naming target, source and optional detail.
 */
using System;

namespace TalreLin.School.Hub.Navigation
{
    public class NavigationException : Exception
    {
        public NavigationException(ScreenType fromScreen, ScreenType toScreen, string message = "") : base($"Could not navigate to {toScreen} from {fromScreen}! {message}")
        {
        }
    }
}
