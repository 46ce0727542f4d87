using EvteNix;
using System;
using System.Runtime.InteropServices;

namespace CRUFLEvteNix.Code128
{
    /// <summary>
    /// RenlaLia Fonts interface definition for COM exposure
    /// </summary>
    [Guid("00B6E9B3-B081-4D52-BEE3-AB770BA705E5")]
    [InterfaceType(ComInterfaceType.InterfaceIsDual)]
    public interface ICode128Fonts
    {
        /// <summary>
        /// 获取是否启用UF功能前缀
        /// </summary>
        bool UFPrefixFunctions { get; }

        /// <summary>
        /// 自动生成条码字符串(code128 set all combination)
        /// 自动以条码所包含数字和字母计算最短的字符串BarCode128AutoFn
        /// </summary>
        /// <param name="strBarcode">待编码条码内容（不限制长度，任意可视字符，不含Ctrl字符和扩展ASCII）。</param>
        /// <returns>条码字符串</returns>
        [DispId(1)]
        string Code128Auto(string strBarcode);

        /// <summary>
        /// 生成条码字符串(code128 set a)
        /// BarCode128AFn
        /// </summary>
        /// <param name="strBarcode">待编码条码内容（不限制长度，支持数字、小写字母、大写字母和Ctrl字符，不支持扩展ASCII）。</param>
        /// <returns>条码字符串</returns>
        [DispId(2)]
        string Code128A(string strBarcode);

        /// <summary>
        /// 生成条码字符串(code128 set b)
        /// BarCode128BFn
        /// </summary>
        /// <param name="strBarcode">待编码条码内容（不限制长度，任意可视字符，不含Ctrl字符和扩展ASCII）。</param>
        /// <returns>条码字符串</returns>
        [DispId(3)]
        string Code128B(string strBarcode);

        /// <summary>
        /// 生成条码字符串(code128 set c)
        /// BarCode128CFn
        /// </summary>
        /// <param name="strBarcode">待编码条码内容（必须为偶数长度，仅数字字符，不含Ctrl字符和扩展ASCII）。</param>
        /// <returns>条码字符串</returns>
        [DispId(4)]
        string Code128C(string strBarcode);

        /// <summary>
        /// 生成条码字符串(GS1-128)
        /// BarCodeGS128Fn
        /// </summary>
        /// <param name="strBarcode">待编码条码内容（含AI数据标识符数字“00”~“99”开头的字符串，不含Ctrl字符和扩展ASCII）。</param>
        /// <returns>条码字符串</returns>
        [DispId(5)]
        string GS1128(string strBarcode);

        /// <summary>
        /// 格式化字符串_去除左右起始AI字符_空格分割
        /// BarCodeGS128Fn
        /// </summary>
        /// <param name="strBarcode">含AI数据标识符的条码内容（含AI数据标识符数字“00”~“99”开头的字符串，不含Ctrl字符和扩展ASCII）。</param>
        /// <returns>分割后的显示文字</returns>
        [DispId(6)]
        string GS1128FormatText(string strBarcode);

        /// <summary>
        /// 格式化字符串_保留右侧起始AI字符_空格分割
        /// BarCodeGS128Fn2
        /// </summary>
        /// <param name="strBarcode">含AI数据标识符的条码内容（含AI数据标识符数字“00”~“99”开头的字符串，不含Ctrl字符和扩展ASCII）。</param>
        /// <returns>分割后的显示文字</returns>
        [DispId(7)]
        string GS1128FormatText2(string strBarcode);

        /// <summary>
        /// 格式化字符串_去除左右起始AI字符_*分割
        /// BarCodeGS128Fn3
        /// </summary>
        /// <param name="strBarcode">含AI数据标识符的条码内容（含AI数据标识符数字“00”~“99”开头的字符串，不含Ctrl字符和扩展ASCII）。</param>
        /// <returns>分割后的显示文字</returns>
        [DispId(8)]
        string GS1128FormatText3(string strBarcode);

        /// <summary>
        /// 格式化字符串_去掉左侧起始AI字符_右侧保留起始AI字符前星号_*分割
        /// BarCodeGS128Fn4
        /// </summary>
        /// <param name="strBarcode">含AI数据标识符的条码内容（含AI数据标识符数字“00”~“99”开头的字符串，不含Ctrl字符和扩展ASCII）。</param>
        /// <returns>分割后的显示文字</returns>
        [DispId(9)]
        string GS1128FormatText4(string strBarcode);

        /// <summary>
        /// 格式化字符串_自动去除左侧起始字符_右侧保留起始AI字符_自定义格式分割
        /// BarCodeGS128Fn4_custom
        /// </summary>
        /// <param name="strBarcode">含AI数据标识符的条码内容（含AI数据标识符数字“00”~“99”开头的字符串，不含Ctrl字符和扩展ASCII）。</param>
        /// <param name="stringFormat">AI数据标识符类型列表，列表个数与AI数字标识符保持一致</param>
        /// <returns>分割后的显示文字</returns>
        [DispId(10)]
        string GS1128FormatTextCustom(string strBarcode, string stringFormat);

        /// <summary>
        /// 生成MOD10校验位标准="MOD10"
        /// BarCodeMod10Fn
        /// </summary>
        /// <param name="strBarcode">数字字符串</param>        
        /// <returns>MOD10</returns>
        [DispId(11)]
        string Mod10(string strBarcode);

        /// <summary>
        /// 自动生成条码字符串(code128 set all combination) 16进制
        /// 自动以条码所包含数字和字母计算最短的字符串BarCode128AutoFn
        /// </summary>
        /// <param name="strBarcode">待编码条码内容（不限制长度，任意可视字符，不含Ctrl字符和扩展ASCII）。</param>
        /// <returns>条码字符串</returns>
        [DispId(12)]
        string Code128AutoHex(string strBarcode);

        /// <summary>
        /// 生成条码字符串(code128 set a) 16进制
        /// BarCode128AFn
        /// </summary>
        /// <param name="strBarcode">待编码条码内容（不限制长度，支持ASCII 00~7F，不支持扩展ASCII）。</param>
        /// <returns>条码字符串</returns>
        [DispId(13)]
        string Code128AHex(string strBarcode);

        /// <summary>
        /// 生成条码字符串(code128 set b) 16进制
        /// BarCode128BFn
        /// </summary>
        /// <param name="strBarcode">待编码条码内容（不限制长度，任意可视字符，不含Ctrl字符和扩展ASCII）。</param>
        /// <returns>条码字符串</returns>
        [DispId(14)]
        string Code128BHex(string strBarcode);

        /// <summary>
        /// 生成条码字符串(code128 set c) 16进制
        /// BarCode128CFn
        /// </summary>
        /// <param name="strBarcode">待编码条码内容（必须为偶数长度，仅数字字符，不含Ctrl字符和扩展ASCII）。</param>
        /// <returns>条码字符串</returns>
        [DispId(15)]
        string Code128CHex(string strBarcode);

        /// <summary>
        /// 生成条码字符串(GS1-128) 16进制
        /// BarCodeGS128Fn
        /// </summary>
        /// <param name="strBarcode">待编码条码内容（含AI数据标识符数字“00”~“99”开头的字符串，不含Ctrl字符和扩展ASCII）。</param>
        /// <returns>条码字符串</returns>
        [DispId(16)]
        string GS1128Hex(string strBarcode);

    }
}
