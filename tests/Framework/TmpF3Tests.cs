using System.Collections.Generic;
using UnityEngine;
using Xunit;
namespace Tests.Framework
{
    public class TmpF3Tests
    {
        [Fact]
        public void Tmp()
        {
            TestHost.Start();
            var traces = new List<string>();
            Application.logMessageReceived += (c, st, t) => { if (t == LogType.Exception) traces.Add(c + "\n" + st); };
            TestHost.Run("key Escape");
            TestHost.Run("click Yes");
            System.IO.File.WriteAllLines("/tmp/f3trace.txt", traces);
        }
    }
}
