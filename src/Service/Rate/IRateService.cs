/*
 * Declares one operation, RateUs, which takes the nextAction callback.
 */
using System;

namespace Planet.Service.Rate
{
    public interface IRateService
    {
        void RateUs(Action nextAction);
    }
}
