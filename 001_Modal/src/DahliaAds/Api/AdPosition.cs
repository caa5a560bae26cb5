/*
 * Screen anchor positions for ads, stored as integer codes one to six.
 */
using UnityEngine;
using DahliaAds.Common;

namespace DahliaAds.Api {
    public enum AdPosition {
        TOP = 1,
        BOTTOM = 2,
        TOP_LEFT = 3,
        TOP_RIGHT = 4,
        BOTTOM_LEFT = 5,
        BOTTOM_RIGHT = 6
    }
}
