/*
 * Static wrappers around Unity's Debug.Log that format a message with string.Format. Only
 * ColorWrite honours the LogWrite switch, and it wraps the text in a rich-text color tag with a
 * Korean category label.
 */
using UnityEngine;

namespace Zensator.DreamTower
{
    public class FtLogger
    {
        public static bool LogWrite = true;

        public static void Write(string log, params object[] args)
        {
            Debug.Log(string.Format(log, args));
        }

        public static void WriteFormat(string log, params object[] args)
        {
            Debug.Log(string.Format(log, args));
        }

        public static void ColorWrite(eLoggerColor col, string log, params object[] args)
        {
            if (!LogWrite)
                return;

            var colorStr = "";
            switch (col)
            {
                case eLoggerColor.YELLOW_GameLogic:
                    colorStr = "<color=yellow>[게임로직] " + log +"</color>";
                    break;
                case eLoggerColor.RED_GameDebug:
                    colorStr = "<color=red>[디버그] " + log + "</color>";
                    break;
                case eLoggerColor.GREEN_Notice:
                    colorStr = "<color=green>[알림] " + log + "</color>";
                    break;
                case eLoggerColor.CYAN_Test:
                    colorStr = "<color=cyan>[테스트] " + log + "</color>";
                    break;
            }

            // log becomes part of the format string, so its braces are read as placeholders and
            // must be doubled when meant literally. An eLoggerColor outside the four cases leaves
            // colorStr empty.
            Debug.Log(string.Format(colorStr, args));
        }
    }
}
