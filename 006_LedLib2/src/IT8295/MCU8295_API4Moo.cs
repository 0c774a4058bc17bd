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
        DFlashBySw = 105//for test
    }
}
