using System;
using LedLib2.IT8297;

namespace LedLib2.IT8295
{
    /// <summary>
    /// None means no array controller; Ver1 is the only version defined.
    /// </summary>
    public enum ArrayCtrl
    {
        None = 0,
        Ver1 = 1
    }
    
    public enum ArrayPattern : byte
    {
        Off = 0,
        Pattern1 = 1, //ambient lighting sample
        Pattern2 = 2, //audio lighting sample
        Pattern3 = 3, //reserve sample
        Pattern4 = 4, //reserve sample
        Pattern5 = 5,
        Pattern6 = 6, //Factory
        Pattern7 = 7,
        // The names the lighting UIs use for the same patterns (015 by number, 016 by picture).
        Pattern_1 = Pattern1, Pattern_2 = Pattern2, Pattern_3 = Pattern3,
        Pattern_4 = Pattern4, Pattern_5 = Pattern5, Pattern_6 = Pattern6,
        RGB = Pattern1, Super_RGB = Pattern2, _619 = Pattern3, _168 = Pattern4,
        _224 = Pattern5, _42 = Pattern6, _63 = Pattern7,
    }
    
    public enum LMode_8295 : byte
    {
        /// <summary>
        /// Values from 1 are given in order of declaration, so inserting a member shifts every
        /// value after it up to AllWave; those from 100 are fixed.
        /// </summary>
        Null = 0,
        Pulse,
        Music,
        Cycle,
        Static,
        Flash,
        Random,
        Intelligent,
        Transition,
        Demo,
        Wave,
        StarSlide,//special
        Meteor,//special
        Shaking,//special
        Explode,//special
        Recover,//special
        DoubleMeteor,//special
        ColorStack,//special
        ColorRain,//special
        AllWave, //for test
        DFlash = 100,//for test
        FlashUseBeatMode = 101,//for test
        DFlashUseBeatMode = 102,//for test
        Off = 103,//for test
        FlashBySw = 104,//for test
        DFlashBySw = 105,//for test
        oWave = Wave//the wave mode byte that AllWave sends
    }
}
