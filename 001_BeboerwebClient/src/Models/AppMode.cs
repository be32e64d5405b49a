/*
 * Holds a mode string and answers case-insensitive production and build checks; a null mode makes
 * either property throw.
 */
using System;
using Beboerweb.Client.Services;

namespace Beboerweb.Client.Models
{
    public class AppMode
    {
        private readonly string mode;

        public AppMode(string mode)
        {
            this.mode = mode;
        }
        public bool isProduction => mode.ToLower() == "production";
        public bool IsBuild => mode.ToLower() == "build";
    }
}
