/*
 * Offers Log_Action overloads that take either a log text or a Home_Away side with an enum_action,
 * optionally with extra data given as an object or a string.
 */
using TelviRa.Model.Api.v2.Model.Uploads;
using TelviRa.Model.Enums;
using static TelviRa.Model.Enums.enums;

namespace TelviRa.Helper
{
    public class ActionLogger
    {

        /// <summary>
        /// Action codes for officials, with their numbers pinned to 0, 1 and 2 so stored or
        /// compared values stay stable.
        /// </summary>
        public enum enum_action
        {
            add_official = 0,
            edit_official = 1,
            delete_official = 2
        }
        public void Log_Action(string log)
        {
        }

        public void Log_Action(string log, object data)
        {
        }
        public void Log_Action(Home_Away side, enum_action action)
        {
        }

        public void Log_Action(Home_Away side, enum_action action, object data)
        {
        }

        public void Log_Action(Home_Away side, enum_action action, string data)
        {
        }

    }
}
