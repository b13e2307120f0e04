/*
 * Describes commands as a two-level tree: a root node per subsystem with command code 0x00, and a
 * Childern_Node list of leaf commands, each carrying the subsystem byte, a one-byte command code
 * and a display name. The static builders create a new tree on each call for EPS and PLA, taking
 * some or all leaf names from EPSView and PLAView, so those helpers must be callable when the
 * builders run. GetSubSystemName turns a subsystem byte back into its short text name, both as an
 * instance method reading SubSystemID and as a static method taking the byte.
 */
using System.Collections.Generic;
using ALMENEX.ViewWindows;

namespace ALMENEX.DataClass
{
    public class CommandList
    {
        /// <summary>
        /// Subsystem codes run from 0x00 to 0x11 without gaps; both GetSubSystemName methods
        /// compare against them, and the builders tag every node with one.
        /// </summary>
        public const byte SubSystemCodeOBC = 0x00;
        public const byte SubSystemCodeUV = 0x01;
        public const byte SubSystemCodeADCS = 0x02;
        public const byte SubSystemCodePPT = 0x03;
        public const byte SubSystemCodeEPS = 0x04;
        public const byte SubSystemCodePLA = 0x05;
        public const byte SubSystemCodeCAM = 0x06;
        public const byte SubSystemCodeXBand = 0x07;
        public const byte SubSystemCodeSBand = 0x08;
        public const byte SubSystemCodeSTAR = 0x09;
        public const byte SubSystemCodeFW_X = 0x0A;
        public const byte SubSystemCodeFW_Y = 0x0B;
        public const byte SubSystemCodeFW_Z = 0x0C;
        public const byte SubSystemCodeFW_SKEW = 0x0D;
        public const byte SubSystemCodeXBAND_T = 0x0E;
        public const byte SubSystemCodeXBAND_R = 0x0F;
        public const byte SubSystemCodeUXB = 0x10;
        public const byte SubSystemCodeMTR = 0x11;

        public byte SubSystemID { get; set; }
        public byte CommandCode_SubSystem { get; set; }
        public string Name { get; set; }
        /// <summary>
        /// Null on leaf nodes, since the builders assign it only on roots; code walking the tree
        /// must check for null before iterating.
        /// </summary>
        public List<CommandList> Childern_Node { get; set; }

        /// <summary>
        /// Builds the EPS tree: the root uses code 0x00 and the ten children use codes 0x01 to 0x0A
        /// in order. The first six names are fixed literals, while 0x07 to 0x0A take their names
        /// from EPSView.GetEPSCommandNameString with the same code, so those four match that view's
        /// names.
        /// </summary>
        public static CommandList ConstructEPSCommandList()
        {
            CommandList EPSCommandRootNode = new CommandList();
            EPSCommandRootNode.SubSystemID = SubSystemCodeEPS;
            EPSCommandRootNode.CommandCode_SubSystem = 0x00;
            EPSCommandRootNode.Name = "EPS分系统";
            EPSCommandRootNode.Childern_Node = new List<CommandList>()
                {
                    //增加指令时，需修改初始化指令Treeview的函数
                    new CommandList() {SubSystemID = SubSystemCodeEPS, CommandCode_SubSystem = 0x01, Name = "获取EPS运行时间"},
                    new CommandList() {SubSystemID = SubSystemCodeEPS, CommandCode_SubSystem = 0x02, Name = "获取电源通道信息"},
                    new CommandList() {SubSystemID = SubSystemCodeEPS, CommandCode_SubSystem = 0x03, Name = "获取电池组信息"},
                    new CommandList() {SubSystemID = SubSystemCodeEPS, CommandCode_SubSystem = 0x04, Name = "获取片内信息"},
                    new CommandList() {SubSystemID = SubSystemCodeEPS, CommandCode_SubSystem = 0x05, Name = "获取电源开关信息"},
                    new CommandList() {SubSystemID = SubSystemCodeEPS, CommandCode_SubSystem = 0x06, Name = "获取帆板组信息"},
                    new CommandList() {SubSystemID = SubSystemCodeEPS, CommandCode_SubSystem = 0x07, Name = EPSView.GetEPSCommandNameString(0x07)},
                    new CommandList() {SubSystemID = SubSystemCodeEPS, CommandCode_SubSystem = 0x08, Name = EPSView.GetEPSCommandNameString(0x08)},
                    new CommandList() {SubSystemID = SubSystemCodeEPS, CommandCode_SubSystem = 0x09, Name = EPSView.GetEPSCommandNameString(0x09)},
                    new CommandList() {SubSystemID = SubSystemCodeEPS, CommandCode_SubSystem = 0x0A, Name = EPSView.GetEPSCommandNameString(0x0A)},
                };

            return EPSCommandRootNode;
        }

        /// <summary>
        /// Builds the PLA tree with five children, codes 0x01 to 0x05, each named by
        /// PLAView.GetPLACommandNameString for its own code. Every call returns a new root and new
        /// children, so editing one returned tree doesn't affect another.
        /// </summary>
        public static CommandList ConstructPLACommandList()
        {
            CommandList PLACommandRootNode = new CommandList();
            PLACommandRootNode.SubSystemID = SubSystemCodePLA;
            PLACommandRootNode.CommandCode_SubSystem = 0x00;
            PLACommandRootNode.Name = "PLA分系统";
            PLACommandRootNode.Childern_Node = new List<CommandList>()
                {
                    new CommandList()
                        {
                            // Each child repeats the root's subsystem code, so a leaf on its own
                            // is enough for ComandQueue.CopyCommandListData to know its subsystem.
                            SubSystemID = SubSystemCodePLA,
                            CommandCode_SubSystem = 0x01,
                            Name = PLAView.GetPLACommandNameString(0x01)
                        },
                    new CommandList()
                        {
                            SubSystemID = SubSystemCodePLA,
                            CommandCode_SubSystem = 0x02,
                            Name = PLAView.GetPLACommandNameString(0x02)
                        },
                    new CommandList()
                        {
                            SubSystemID = SubSystemCodePLA,
                            CommandCode_SubSystem = 0x03,
                            Name = PLAView.GetPLACommandNameString(0x03)
                        },
                    new CommandList()
                        {
                            SubSystemID = SubSystemCodePLA,
                            CommandCode_SubSystem = 0x04,
                            Name = PLAView.GetPLACommandNameString(0x04)
                        },
                    new CommandList()
                        {
                            SubSystemID = SubSystemCodePLA,
                            CommandCode_SubSystem = 0x05,
                            Name = PLAView.GetPLACommandNameString(0x05)
                        },
                };

            return PLACommandRootNode;
        }

        /// <summary>
        /// 获取分系统名称，传入分系统代码，返回名称字符串
        /// </summary>
        /// <returns></returns>
        public string GetSubSystemName()
        {
            // Switches on this node's SubSystemID, e.g. a node with 0x09 yields "StarTracker" and
            // one with 0x0A yields "FW_X".
            string subSystemName = "";
            // Only codes 0x00 to 0x0F have a case; SubSystemCodeUXB (0x10), SubSystemCodeMTR
            // (0x11) and any other byte match nothing and return the empty string set above.
            switch (SubSystemID)
            {
                case SubSystemCodeOBC:
                    subSystemName = "OBC";
                    break;
                case SubSystemCodeUV:
                    subSystemName = "UV";
                    break;
                case SubSystemCodeADCS:
                    subSystemName = "ADCS";
                    break;
                case SubSystemCodePPT:
                    subSystemName = "PPT";
                    break;
                case SubSystemCodeEPS:
                    subSystemName = "EPS";
                    break;
                case SubSystemCodePLA:
                    subSystemName = "PLA";
                    break;
                case SubSystemCodeCAM:
                    subSystemName = "CAM";
                    break;
                case SubSystemCodeXBand:
                    subSystemName = "XBAND";
                    break;
                case SubSystemCodeSBand:
                    subSystemName = "SBAND";
                    break;
                case SubSystemCodeSTAR:
                    // The text returned here is longer than the constant's STAR suffix.
                    subSystemName = "StarTracker";
                    break;
                case SubSystemCodeFW_X:
                    subSystemName = "FW_X";
                    break;
                case SubSystemCodeFW_Y:
                    subSystemName = "FW_Y";
                    break;
                case SubSystemCodeFW_Z:
                    subSystemName = "FW_Z";
                    break;
                case SubSystemCodeFW_SKEW:
                    subSystemName = "FW_SKEW";
                    break;
                case SubSystemCodeXBAND_T:
                    subSystemName = "XBAND_T";
                    break;
                case SubSystemCodeXBAND_R:
                    subSystemName = "XBAND_R";
                    break;
            }
            return subSystemName;
        } 
        /// <summary>
        /// 静态属性，获取分系统名称
        /// </summary>
        /// <param name="subSystemCode"></param>
        /// <returns></returns>
        public static string GetSubSystemName(byte subSystemCode)
        {
            // Uses the same table as the instance method; a name added or changed in one switch
            // has to be repeated in the other, or the two will disagree for that code.
            string subSystemName = "";
            // Example: GetSubSystemName(0x04) returns "EPS", while GetSubSystemName(0x11) matches
            // no case and returns the empty string.
            switch (subSystemCode)
            {
                case SubSystemCodeOBC:
                    subSystemName = "OBC";
                    break;
                case SubSystemCodeUV:
                    subSystemName = "UV";
                    break;
                case SubSystemCodeADCS:
                    subSystemName = "ADCS";
                    break;
                case SubSystemCodePPT:
                    subSystemName = "PPT";
                    break;
                case SubSystemCodeEPS:
                    subSystemName = "EPS";
                    break;
                case SubSystemCodePLA:
                    subSystemName = "PLA";
                    break;
                case SubSystemCodeCAM:
                    subSystemName = "CAM";
                    break;
                case SubSystemCodeXBand:
                    subSystemName = "XBAND";
                    break;
                case SubSystemCodeSBand:
                    subSystemName = "SBAND";
                    break;
                case SubSystemCodeSTAR:
                    subSystemName = "StarTracker";
                    break;
                case SubSystemCodeFW_X:
                    subSystemName = "FW_X";
                    break;
                case SubSystemCodeFW_Y:
                    subSystemName = "FW_Y";
                    break;
                case SubSystemCodeFW_Z:
                    subSystemName = "FW_Z";
                    break;
                case SubSystemCodeFW_SKEW:
                    subSystemName = "FW_SKEW";
                    break;
                case SubSystemCodeXBAND_T:
                    subSystemName = "XBAND_T";
                    break;
                case SubSystemCodeXBAND_R:
                    subSystemName = "XBAND_R";
                    break;
            }
            return subSystemName;
        } 
    }
}
