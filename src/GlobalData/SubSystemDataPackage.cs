/*
 * Exposes the subsystem codes defined in CommandList under the short *_ID names, so each code here
 * equals its CommandList counterpart. Being const, each value is copied at compile time into the
 * code that reads it.
 */
using ALMENEX.DataClass;

namespace ALMENEX.GlobalData
{
    /// <summary>
    /// 分系统代号，与测试系统指令列表（CommandList）中的分系统代号一致
    /// </summary>
    public static class SubSystemDataPackage
    {
        public const byte OBC_ID = CommandList.SubSystemCodeOBC;
        public const byte UV_ID = CommandList.SubSystemCodeUV;
        public const byte EPS_ID = CommandList.SubSystemCodeEPS;
        public const byte PLA_ID = CommandList.SubSystemCodePLA;
        public const byte CAM_ID = CommandList.SubSystemCodeCAM;
        public const byte STAR_ID = CommandList.SubSystemCodeSTAR;
        public const byte FW_X_ID = CommandList.SubSystemCodeFW_X;
        public const byte FW_Y_ID = CommandList.SubSystemCodeFW_Y;
        public const byte FW_Z_ID = CommandList.SubSystemCodeFW_Z;
        public const byte FW_SKEW_ID = CommandList.SubSystemCodeFW_SKEW;
        public const byte XBAND_T_ID = CommandList.SubSystemCodeXBAND_T;
        public const byte XBAND_R_ID = CommandList.SubSystemCodeXBAND_R;
        public const byte UXB_ID = CommandList.SubSystemCodeUXB;
        public const byte MTR_ID = CommandList.SubSystemCodeMTR;
    }
}
