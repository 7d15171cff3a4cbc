// Stand-in for the Unity Ads package (UnityEngine.Advertisements), an ad service that is not rebuilt
// here: an advert is ready unless a test's own call says otherwise, and one shown "shows" for the
// next 5 s of game time.
using System;

namespace UnityEngine.Advertisements
{
    public static class Advertisement
    {
        static float shownUntil = -1;

        // How many adverts were shown in this process, for the tests.
        public static int ShowCount;

        // Set by a test's own call alone: no advert is ready while it is false.
        public static bool ReadyForTests = true;

        public static bool isShowing
        {
            get { return Time.time < shownUntil; }
        }

        public static bool IsReady()
        {
            return ReadyForTests;
        }

        public static void Show()
        {
            ShowCount++;
            shownUntil = Time.time + 5;
            Console.WriteLine("Advertisement shown");
        }
    }
}
