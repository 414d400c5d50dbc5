/*
 * Shows a modal form where the user picks a time zone and a yearly date range for a company, then
 * writes the picks back into the NewCompany object handed to the constructor. On load, the avails
 * string is split into parts: part 0 becomes the heading, and parts 3 and 4 are the range
 * set_start turns into yearly start dates. set_start must run before set_final, because it sets
 * split_format and max_from, which set_final reads. The Add and Cancel labels close the form; the
 * caller then reads comp.is_add and the chosen values.
 */
using MetroFramework.Controls;
using MetroFramework.Forms;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Windows.Forms;

namespace SolveVan
{
    public partial class SyncConfigDialog : MetroForm
    {
        /// <summary>
        /// Output object shared with the caller: Add writes from_date, to_date, u_time and is_add
        /// into it, and Cancel writes is_add only.
        /// </summary>
        private NewCompany comp;
        /// <summary>
        /// Holds system time zone IDs; it is filled once in the Load handler and then copied into
        /// cmb_timezone.
        /// </summary>
        private List<string> times;
        /// <summary>
        /// Segmented source string; Load rewrites it in place before splitting, so the field no
        /// longer holds the value the caller passed.
        /// </summary>
        private string avails;
        /// <summary>
        /// Date separator character, set by set_start and reused by set_final, so both parse with
        /// the same pattern.
        /// </summary>
        private string split_format = "";
        /// <summary>
        /// Latest yearly start date chosen by set_start, in the same d?M?yyyy pattern; set_final
        /// reads it to build the end date.
        /// </summary>
        private string max_from;
        private string time_zones = "[\"Africa/Abidjan\", \"Africa\\/Accra\", \"Africa\\/Addis_Ababa\", \"Africa\\/Algiers\", \"Africa\\/Asmara\", \"Africa\\/Asmera\", \"Africa\\/Bamako\", \"Africa\\/Bangui\", \"Africa\\/Banjul\", \"Africa\\/Bissau\", \"Africa\\/Blantyre\", \"Africa\\/Brazzaville\", \"Africa\\/Bujumbura\", \"Africa\\/Cairo\", \"Africa\\/Casablanca\", \"Africa\\/Ceuta\", \"Africa\\/Conakry\", \"Africa\\/Dakar\", \"Africa\\/Dar_es_Salaam\", \"Africa\\/Djibouti\", \"Africa\\/Douala\", \"Africa\\/El_Aaiun\", \"Africa\\/Freetown\", \"Africa\\/Gaborone\", \"Africa\\/Harare\", \"Africa\\/Johannesburg\", \"Africa\\/Juba\", \"Africa\\/Kampala\", \"Africa\\/Khartoum\", \"Africa\\/Kigali\", \"Africa\\/Kinshasa\", \"Africa\\/Lagos\", \"Africa\\/Libreville\", \"Africa\\/Lome\", \"Africa\\/Luanda\", \"Africa\\/Lubumbashi\", \"Africa\\/Lusaka\", \"Africa\\/Malabo\", \"Africa\\/Maputo\", \"Africa\\/Maseru\", \"Africa\\/Mbabane\", \"Africa\\/Mogadishu\", \"Africa\\/Monrovia\", \"Africa\\/Nairobi\", \"Africa\\/Ndjamena\", \"Africa\\/Niamey\", \"Africa\\/Nouakchott\", \"Africa\\/Ouagadougou\", \"Africa\\/Porto-Novo\", \"Africa\\/Sao_Tome\", \"Africa\\/Timbuktu\", \"Africa\\/Tripoli\", \"Africa\\/Tunis\", \"Africa\\/Windhoek\", \"America\\/Adak\", \"America\\/Anchorage\", \"America\\/Anguilla\", \"America\\/Antigua\", \"America\\/Argentina\\/Buenos_Aires\", \"America\\/Argentina\\/Catamarca\", \"America\\/Argentina\\/ComodRivadavia\", \"America\\/Argentina\\/Cordoba\", \"America\\/Argentina\\/Jujuy\", \"America\\/Argentina\\/La_Rioja\", \"America\\/Argentina\\/Mendoza\", \"America\\/Argentina\\/Rio_Gallegos\", \"America\\/Argentina\\/Salta\", \"America\\/Argentina\\/San_Juan\", \"America\\/Argentina\\/San_Luis\", \"America\\/Argentina\\/Tucuman\", \"America\\/Argentina\\/Ushuaia\", \"America\\/Aruba\", \"America\\/Asuncion\", \"America\\/Atikokan\", \"America\\/Atka\", \"America\\/Bahia_Banderas\", \"America\\/Barbados\", \"America\\/Belize\", \"America\\/Blanc-Sablon\", \"America\\/Bogota\", \"America\\/Boise\", \"America\\/Buenos_Aires\", \"America\\/Cambridge_Bay\", \"America\\/Cancun\", \"America\\/Caracas\", \"America\\/Catamarca\", \"America\\/Cayman\", \"America\\/Chicago\", \"America\\/Chihuahua\", \"America\\/Coral_Harbour\", \"America\\/Cordoba\", \"America\\/Costa_Rica\", \"America\\/Creston\", \"America\\/Curacao\", \"America\\/Danmarkshavn\", \"America\\/Dawson\", \"America\\/Dawson_Creek\", \"America\\/Denver\", \"America\\/Detroit\", \"America\\/Dominica\", \"America\\/Edmonton\", \"America\\/El_Salvador\", \"America\\/Ensenada\", \"America\\/Fort_Nelson\", \"America\\/Fort_Wayne\", \"America\\/Glace_Bay\", \"America\\/Goose_Bay\", \"America\\/Grand_Turk\", \"America\\/Grenada\", \"America\\/Guadeloupe\", \"America\\/Guatemala\", \"America\\/Guayaquil\", \"America\\/Halifax\", \"America\\/Havana\", \"America\\/Hermosillo\", \"America\\/Indiana\\/Indianapolis\", \"America\\/Indiana\\/Knox\", \"America\\/Indiana\\/Marengo\", \"America\\/Indiana\\/Petersburg\", \"America\\/Indiana\\/Tell_City\", \"America\\/Indiana\\/Vevay\", \"America\\/Indiana\\/Vincennes\", \"America\\/Indiana\\/Winamac\", \"America\\/Indianapolis\", \"America\\/Inuvik\", \"America\\/Iqaluit\", \"America\\/Jamaica\", \"America\\/Jujuy\", \"America\\/Juneau\", \"America\\/Kentucky\\/Louisville\", \"America\\/Kentucky\\/Monticello\", \"America\\/Knox_IN\", \"America\\/Kralendijk\", \"America\\/La_Paz\", \"America\\/Los_Angeles\", \"America\\/Louisville\", \"America\\/Lower_Princes\", \"America\\/Managua\", \"America\\/Marigot\", \"America\\/Martinique\", \"America\\/Matamoros\", \"America\\/Mazatlan\", \"America\\/Mendoza\", \"America\\/Menominee\", \"America\\/Merida\", \"America\\/Metlakatla\", \"America\\/Mexico_City\", \"America\\/Miquelon\", \"America\\/Moncton\", \"America\\/Monterrey\", \"America\\/Montevideo\", \"America\\/Montreal\", \"America\\/Montserrat\", \"America\\/Nassau\", \"America\\/New_York\", \"America\\/Nipigon\", \"America\\/Nome\", \"America\\/North_Dakota\\/Beulah\", \"America\\/North_Dakota\\/Center\", \"America\\/North_Dakota\\/New_Salem\", \"America\\/Ojinaga\", \"America\\/Panama\", \"America\\/Pangnirtung\", \"America\\/Paramaribo\", \"America\\/Phoenix\", \"America\\/Port-au-Prince\", \"America\\/Port_of_Spain\", \"America\\/Puerto_Rico\", \"America\\/Punta_Arenas\", \"America\\/Rainy_River\", \"America\\/Rankin_Inlet\", \"America\\/Regina\", \"America\\/Resolute\", \"America\\/Rosario\", \"America\\/Santa_Isabel\", \"America\\/Santiago\", \"America\\/Santo_Domingo\", \"America\\/Shiprock\", \"America\\/Sitka\", \"America\\/St_Barthelemy\", \"America\\/St_Johns\", \"America\\/St_Kitts\", \"America\\/St_Lucia\", \"America\\/St_Thomas\", \"America\\/St_Vincent\", \"America\\/Swift_Current\", \"America\\/Tegucigalpa\", \"America\\/Thule\", \"America\\/Thunder_Bay\", \"America\\/Tijuana\", \"America\\/Toronto\", \"America\\/Tortola\", \"America\\/Vancouver\", \"America\\/Virgin\", \"America\\/Whitehorse\", \"America\\/Winnipeg\", \"America\\/Yakutat\", \"America\\/Yellowknife\", \"Antarctica\\/Macquarie\", \"Antarctica\\/McMurdo\", \"Antarctica\\/South_Pole\", \"Arctic\\/Longyearbyen\", \"Asia\\/Amman\", \"Asia\\/Baghdad\", \"Asia\\/Bangkok\", \"Asia\\/Beirut\", \"Asia\\/Calcutta\", \"Asia\\/Chongqing\", \"Asia\\/Chungking\", \"Asia\\/Colombo\", \"Asia\\/Dacca\", \"Asia\\/Damascus\", \"Asia\\/Dhaka\", \"Asia\\/Famagusta\", \"Asia\\/Gaza\", \"Asia\\/Harbin\", \"Asia\\/Hebron\", \"Asia\\/Ho_Chi_Minh\", \"Asia\\/Hong_Kong\", \"Asia\\/Irkutsk\", \"Asia\\/Istanbul\", \"Asia\\/Jakarta\", \"Asia\\/Jayapura\", \"Asia\\/Jerusalem\", \"Asia\\/Karachi\", \"Asia\\/Kolkata\", \"Asia\\/Kuala_Lumpur\", \"Asia\\/Macao\", \"Asia\\/Macau\", \"Asia\\/Makassar\", \"Asia\\/Nicosia\", \"Asia\\/Phnom_Penh\", \"Asia\\/Pontianak\", \"Asia\\/Pyongyang\", \"Asia\\/Rangoon\", \"Asia\\/Saigon\", \"Asia\\/Seoul\", \"Asia\\/Shanghai\", \"Asia\\/Singapore\", \"Asia\\/Taipei\", \"Asia\\/Tbilisi\", \"Asia\\/Tehran\", \"Asia\\/Tel_Aviv\", \"Asia\\/Tokyo\", \"Asia\\/Ujung_Pandang\", \"Asia\\/Vientiane\", \"Asia\\/Yangon\", \"Asia\\/Yekaterinburg\", \"Atlantic\\/Azores\", \"Atlantic\\/Bermuda\", \"Atlantic\\/Canary\", \"Atlantic\\/Faeroe\", \"Atlantic\\/Faroe\", \"Atlantic\\/Jan_Mayen\", \"Atlantic\\/Madeira\", \"Atlantic\\/Reykjavik\", \"Atlantic\\/St_Helena\", \"Atlantic\\/Stanley\", \"Australia\\/ACT\", \"Australia\\/Adelaide\", \"Australia\\/Brisbane\", \"Australia\\/Broken_Hill\", \"Australia\\/Canberra\", \"Australia\\/Currie\", \"Australia\\/Darwin\", \"Australia\\/Hobart\", \"Australia\\/LHI\", \"Australia\\/Lindeman\", \"Australia\\/Lord_Howe\", \"Australia\\/Melbourne\", \"Australia\\/NSW\", \"Australia\\/North\", \"Australia\\/Perth\", \"Australia\\/Queensland\", \"Australia\\/South\", \"Australia\\/Sydney\", \"Australia\\/Tasmania\", \"Australia\\/Victoria\", \"Australia\\/West\", \"Australia\\/Yancowinna\", \"Canada\\/Atlantic\", \"Canada\\/Central\", \"Canada\\/Eastern\", \"Canada\\/Mountain\", \"Canada\\/Newfoundland\", \"Canada\\/Pacific\", \"Canada\\/Saskatchewan\", \"Canada\\/Yukon\", \"Chile\\/Continental\", \"Chile\\/EasterIsland\", \"Etc\\/GMT\", \"Etc\\/Greenwich\", \"Etc\\/UCT\", \"Etc\\/UTC\", \"Etc\\/Universal\", \"Etc\\/Zulu\", \"Europe\\/Amsterdam\", \"Europe\\/Andorra\", \"Europe\\/Athens\", \"Europe\\/Belfast\", \"Europe\\/Belgrade\", \"Europe\\/Berlin\", \"Europe\\/Bratislava\", \"Europe\\/Brussels\", \"Europe\\/Bucharest\", \"Europe\\/Budapest\", \"Europe\\/Busingen\", \"Europe\\/Chisinau\", \"Europe\\/Copenhagen\", \"Europe\\/Dublin\", \"Europe\\/Gibraltar\", \"Europe\\/Guernsey\", \"Europe\\/Helsinki\", \"Europe\\/Isle_of_Man\", \"Europe\\/Istanbul\", \"Europe\\/Jersey\", \"Europe\\/Kaliningrad\", \"Europe\\/Kiev\", \"Europe\\/Lisbon\", \"Europe\\/Ljubljana\", \"Europe\\/London\", \"Europe\\/Luxembourg\", \"Europe\\/Madrid\", \"Europe\\/Malta\", \"Europe\\/Mariehamn\", \"Europe\\/Minsk\", \"Europe\\/Monaco\", \"Europe\\/Moscow\", \"Europe\\/Nicosia\", \"Europe\\/Oslo\", \"Europe\\/Paris\", \"Europe\\/Podgorica\", \"Europe\\/Prague\", \"Europe\\/Riga\", \"Europe\\/Rome\", \"Europe\\/San_Marino\", \"Europe\\/Sarajevo\", \"Europe\\/Simferopol\", \"Europe\\/Skopje\", \"Europe\\/Sofia\", \"Europe\\/Stockholm\", \"Europe\\/Tallinn\", \"Europe\\/Tirane\", \"Europe\\/Tiraspol\", \"Europe\\/Uzhgorod\", \"Europe\\/Vaduz\", \"Europe\\/Vatican\", \"Europe\\/Vienna\", \"Europe\\/Vilnius\", \"Europe\\/Warsaw\", \"Europe\\/Zagreb\", \"Europe\\/Zaporozhye\", \"Europe\\/Zurich\", \"GB\", \"Indian\\/Antananarivo\", \"Indian\\/Comoro\", \"Indian\\/Maldives\", \"Indian\\/Mayotte\", \"Mexico\\/BajaNorte\", \"Mexico\\/BajaSur\", \"Mexico\\/General\", \"NZ\", \"PRC\", \"Pacific\\/Auckland\", \"Pacific\\/Bougainville\", \"Pacific\\/Easter\", \"Pacific\\/Guam\", \"Pacific\\/Honolulu\", \"Pacific\\/Johnston\", \"Pacific\\/Midway\", \"Pacific\\/Pago_Pago\", \"Pacific\\/Port_Moresby\", \"Pacific\\/Saipan\", \"Pacific\\/Samoa\", \"ROC\", \"ROK\", \"UTC\"]";
        /// <summary>
        /// avails must be non-null with at least five segments after splitting, or the Load handler
        /// throws.
        /// </summary>
        public SyncConfigDialog( NewCompany comp, string avails)
        {
            InitializeComponent();
            times = new List<string>();
            this.avails = avails;
            this.comp = comp;
        }

        private void SyncConfigDialog_Load(object sender, EventArgs e)
        {
            // Turns each " ~ " into "=" so a single Split on '=' handles both separators, e.g. "X
            // ~ Y=Z" becomes "X=Y=Z" and splits into three parts.
            avails = avails.Replace(" ~ ", "=");
            string[] portions = avails.Split('=');
            lbl_sync_cpy.Text = portions[0];
            TimeZoneInfo local = TimeZoneInfo.Local;
            foreach (TimeZoneInfo zone in TimeZoneInfo.GetSystemTimeZones())
            {
                times.Add(zone.Id);
            }
            // Zones appear in the order GetSystemTimeZones returns them.
            cmb_timezone.Items.AddRange(times.ToArray());
            if (cmb_timezone.Items.Count > 0)
            {
                // Setting Text to the local zone ID preselects it when the list holds that ID, so
                // Add has a selection by default.
                cmb_timezone.Text = local.Id;
            }
            // portions[3] and portions[4] are the range bounds; set_start also sets split_format
            // and max_from, which the next calls need.
            cmb_starting.Items.AddRange(set_start(portions[3], portions[4]));
            // set_start always adds the parsed from date, so the list has at least one entry and
            // index 0 is chosen.
            cmb_starting.SelectedIndex = cmb_starting.Items.Count > 0 ? 0 : -1;
            // The single end date comes from max_from, the latest start year, not from whichever
            // start the user later picks; cmb_ending is disabled, so this entry stays fixed.
            cmb_ending.Items.Add(set_final(max_from,portions[4]));
            cmb_ending.SelectedIndex = 0;
        }


        /// <summary>
        /// Returns one start date per year, beginning at from, all in "dd - MMMM - yyyy" form, and
        /// leaves the last one in max_from. A FormatException is thrown if either string fails to
        /// match the derived pattern.
        /// </summary>
        private object[] set_start(string from, string to)
        {
            List<string> output = new List<string>();
            split_format = NewDetails.get_symbols(from);
            // Only the first character of the symbols found in from is used as the separator.
            split_format = split_format.ToCharArray()[0].ToString();
            // With '/' the pattern is "d/M/yyyy", which accepts both "1/4/2019" and "01/04/2019";
            // the invariant culture fixes the parse regardless of the machine's settings.
            DateTime temp = DateTime.ParseExact(from, "d"+split_format+"M"+split_format+"yyyy", System.Globalization.CultureInfo.InvariantCulture);
            int from_date = Convert.ToInt32(temp.ToString("yyyy"));
            DateTime temp1 = DateTime.ParseExact(to, "d" + split_format + "M" + split_format + "yyyy", CultureInfo.InvariantCulture);
            int to_date = Convert.ToInt32(temp1.ToString("yyyy"));
            // The month of the to date decides whether the final year gets its own start date.
            int to_month = Convert.ToInt32(temp1.ToString("MM"));
            output.Add(temp.ToString("dd - MMMM - yyyy", CultureInfo.InvariantCulture));
            // Only whole-year differences count; if to falls in the same year as from (or
            // earlier), the loop is skipped and from is the only start.
            int int_dif = to_date - from_date;
            if (int_dif > 0)
            {
                for (int i = 0; i < int_dif; i++)
                {
                    // Every year step but the last is added; the last is added only when to falls
                    // after March. Trace: from 1/4/2019 and to 31/3/2022 give int_dif 3, adding 1
                    // April 2020 and 2021 and skipping 2022 because month 3 is not above 3; to
                    // 30/6/2022 would also add 2022.
                    if (i + 1 < int_dif || (i + 1 == int_dif && to_month > 3))
                    {
                        DateTime dt = temp.AddYears(1);
                        output.Add(dt.ToString("dd - MMMM - yyyy", CultureInfo.InvariantCulture));
                        // temp moves forward so each step adds one year to the previous start, and
                        // after the loop it holds the latest start.
                        temp = dt;
                    }
                }
            }
            // Stored with split_format so set_final can build the same pattern for it.
            max_from = temp.ToString("d" + split_format + "M" + split_format + "yyyy");
            return output.ToArray();
        }

        /// <summary>
        /// Returns the day before max_from's anniversary; e.g. 1/4/2021 plus one year minus one day
        /// gives "31 - March - 2022", closing a twelve-month span.
        /// </summary>
        private string set_final(string from,string tp)
        {
            DateTime temp = DateTime.ParseExact(from, "d" + split_format + "M" + split_format + "yyyy", CultureInfo.InvariantCulture);
            temp = temp.AddYears(1);
            temp = temp.AddDays(-1);
            return temp.ToString("dd - MMMM - yyyy", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// The Items indexer throws if any combo has SelectedIndex -1, so each needs a selection;
        /// the Load handler sets defaults for all three.
        /// </summary>
        private void Lbl_sync_add_Click(object sender, EventArgs e)
        {
            comp.from_date = string.Empty;
            comp.to_date = string.Empty;
            comp.is_add = true;
            // Dates are stored as the display strings, in "dd - MMMM - yyyy" form, not as DateTime
            // values.
            comp.from_date = cmb_starting.Items[cmb_starting.SelectedIndex].ToString();
            comp.to_date = cmb_ending.Items[cmb_ending.SelectedIndex].ToString();
            // The ID came from GetSystemTimeZones in the Load handler, so FindSystemTimeZoneById
            // resolves it to the matching TimeZoneInfo.
            comp.u_time = TimeZoneInfo.FindSystemTimeZoneById(cmb_timezone.Items[cmb_timezone.SelectedIndex].ToString());
            // Closing ends the dialog (under Mono a Dispose here would leave its owner disabled).
            // The caller reads comp afterwards, with is_add set to true.
            Close();
        }

        private void Lbl_sync_cancel_Click(object sender, EventArgs e)
        {
            // Closing ends the dialog, and comp is still updated afterwards, so the caller sees
            // is_add set to false.
            Close();
            comp.is_add = false;
        }
    }
}
