using daltelor.Api;
using System;

namespace daltelor.Utils
{
    /// <summary>
    /// 机器码：处理器id加主板序列号，都从 WMI 读取（与 NewParam 的查询相同）。
    /// App 把它加盐做 MD5 后存为设置 machineId。
    /// </summary>
    public static class MachineIdUtil
    {
        public static string getMNum()
        {
            string cpu = NewParam.GetWMIValue("Win32_Processor", "ProcessorId");
            string board = NewParam.GetWMIValue("Win32_BaseBoard", "SerialNumber");
            // 两者都读不到时没有可用的机器码，由调用方改用随机id
            if (cpu == "未知" && board == "未知")
            {
                throw new InvalidOperationException("无法读取机器码");
            }
            return cpu + board;
        }
    }
}
