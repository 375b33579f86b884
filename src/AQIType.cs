/*
 * Six air-quality levels; each value indexes MainPage's colorlist, Good through Toxic.
 */
using System.Windows;
using System.Windows.Controls;

namespace U.S.EmbassyPEData
{
    public enum AQIType
    {
        Good = 0,
        Medium = 1,
        Sensitive = 2,
        Unhealthy =3,
        VUnhealthy=4,
        Toxic=5
    }
}
