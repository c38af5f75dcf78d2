/*
 * Holds VcaDatabaseCloser, a callback available to subclasses, and the DatabaseCloseAfterSecs
 * constant of 60. Init sets the callback to an action with an empty body.
 */
using Renrebex.Logic;
using Renrebex.Util;
using System;

namespace Renrebex.MiniGameTemplate
{
    public class VcaStateWorker
    {
        private const string Tag = "VcaStateWorker";

        protected Action VcaDatabaseCloser;
        protected const double DatabaseCloseAfterSecs = 60;

        protected void Init(string executorName)
        {
            VcaDatabaseCloser = () =>
            {
            };
        }
    }
}
