/*
 * Lets a long flash operation report percent, stage and text.
 */
using System;

namespace FlashAIOImage
{
    interface IProgress
    {
        bool updateProgress(int percent, int stage);
        bool setLable(string info);
    }
}
