/*
 * Turns an XML match-information text into a MatchDataModel in a single pass over an XmlDocument,
 * building model objects as it goes. The match id and season come first, then the teams with their
 * officials and players, then the phases with their matches and each match's officials. Teams are
 * added to the model in document order. Phases and their matches are also added in document order.
 */
using System;
using System.Xml;
using TelviRa.Helper;
using ICSharpCode.SharpZipLib.Zip;

namespace TelviRa.Model
{
    public class MatchInfoReader
    {
        public MatchDataModel ReadMatchData(string data, string name)
        {
            // Null or empty input gives null rather than an empty model, so callers must check the
            // result for null.
            if (string.IsNullOrEmpty(data)) { return null; }

            XmlDocument match = new XmlDocument();
            // With the resolver cleared, DTDs or external entities referenced in the text are not
            // fetched while the XML loads.
            match.XmlResolver = null;
            match.LoadXml(data);

            // GetElementsByTagName searches the whole document, so the first "return" element
            // anywhere supplies the match id and season.
            XmlNodeList match_nodes = match.GetElementsByTagName("return");
            XmlNode node = match_nodes[0];
            MatchDataModel matchData = new MatchDataModel();
            matchData.id = node["id"].InnerText;
            matchData.season = node["season"].InnerText;

            //
            // For Read all teams description
            //

            // Gets the Teams Element
            XmlNodeList teams_node = match.GetElementsByTagName("teams")[0].ChildNodes;
            // Loop the teams nodes
            for (int n = 0; n < teams_node.Count; n++)
            {
                // Each child node of the first "teams" element in the document is treated as one
                // team, and its fields are read by child element name through the indexer.
                XmlNode team = teams_node[n];

                TeamModel teamdata = new TeamModel();

                // XmlElement.IsEmpty is true only for the self-closing form such as <id/>. In that
                // case the assignment is skipped and the TeamModel field keeps its default value.
                if (team["id"].IsEmpty == false)
                    teamdata.id = team["id"].InnerText;

                if (team["name"].IsEmpty == false)
                    teamdata.name = team["name"].InnerText;


                if (team["number"].IsEmpty == false)
                    teamdata.number = team["number"].InnerText;

                if (team["matches"].IsEmpty == false)
                    teamdata.matches = Int32.Parse(team["matches"].InnerText);

                if (team["pointslost"].IsEmpty == false)
                    teamdata.point_lost = Int32.Parse(team["pointslost"].InnerText);

                if (team["pointswon"].IsEmpty == false)
                    teamdata.point_won = Int32.Parse(team["pointswon"].InnerText);

                if (team["points"].IsEmpty == false)
                    teamdata.points = Int32.Parse(team["points"].InnerText);

                if (team["rank"].IsEmpty == false)
                    teamdata.rank = Int32.Parse(team["rank"].InnerText);

                if (team["residence"].IsEmpty == false)
                    teamdata.residence = team["residence"].InnerText;

                if (team["setslost"].IsEmpty == false)
                    teamdata.sets_lost = Int32.Parse(team["setslost"].InnerText);

                if (team["setswon"].IsEmpty == false)
                    teamdata.sets_won = Int32.Parse(team["setswon"].InnerText);

                // Functions
                XmlNodeList functions_node = team["functions"].ChildNodes;
                // Each child of the team's "functions" element becomes one team official. Role and
                // position sit directly on the function node, while the id and names come from its
                // nested "person" element.
                for (int k = 0; k < functions_node.Count; k++)
                {
                    XmlNode funcnode = functions_node[k];

                    // Built with the parameterless constructor, so its validation error table
                    // already exists before any field is filled in.
                    OfficialModel official = new OfficialModel();

                    // Official Details
                    if (funcnode["person"]["id"].IsEmpty == false)
                        official.id = funcnode["person"]["id"].InnerText;

                    // Role
                    if (funcnode["role"].IsEmpty == false)
                        official.role = Translate.Trans_Role(funcnode["role"].InnerText);

                    // Position
                    if (funcnode["position"].IsEmpty == false)
                        official.position = funcnode["position"].InnerText;

                    // First Name
                    if (funcnode["person"]["firstname"].IsEmpty == false)
                        official.first_name = funcnode["person"]["firstname"].InnerText;

                    // Last Name
                    if (funcnode["person"]["lastname"].IsEmpty == false)
                        official.last_name = funcnode["person"]["lastname"].InnerText;

                    // Add official
                    teamdata.officials.Add(official);

                }

                // Players
                XmlNodeList players_nodes = team["players"].ChildNodes;
                // Each child of "players" becomes a PlayerModel. The license dates go through
                // Convert.ToDateTime, so they are read with the current culture's date rules.
                for (int k = 0; k < players_nodes.Count; k++)
                {
                    XmlNode playernode = players_nodes[k];

                    PlayerModel player = new PlayerModel();

                    // Player ID
                    if (playernode["id"].IsEmpty == false)
                        player.id = playernode["id"].InnerText;

                    // Player license Start
                    if (playernode["licensestart"].IsEmpty == false)
                       player.license_start = Convert.ToDateTime(playernode["licensestart"].InnerText);

                    // Player license End
                    if (playernode["licenseend"].IsEmpty == false)
                        player.license_end = Convert.ToDateTime(playernode["licenseend"].InnerText);

                    // Shirt Number
                    if (playernode["shirtnumber"].IsEmpty == false)
                        player.shirt_number = Int32.Parse(playernode["shirtnumber"].InnerText);


                    // First Name
                    if (playernode["person"]["firstname"].IsEmpty == false)
                        player.first_name = playernode["person"]["firstname"].InnerText;

                    // Last Name
                    if (playernode["person"]["lastname"].IsEmpty == false)
                        player.last_name = playernode["person"]["lastname"].InnerText;

                    // Add Player
                    teamdata.players.Add(player);

                }

                // Add team to match information
                matchData.teams.Add(teamdata);
            }


            //
            // For Read all match as array by phases
            //
            // Gets All phases
            XmlNodeList phases_node = match.GetElementsByTagName("phases");
            // Loop the phases nodes
            for (int n = 0; n < phases_node.Count; n++)
            {
                // Every "phases" element in the document yields one phase. That element's first
                // child holds the phase name, id, abbreviation and the "matches" list.
                XmlNode phase = phases_node[n];

                PhaseModel pha = new PhaseModel();
                // Adding the phase before its fields are set still works, because the collection
                // holds the same object that is filled in below.
                matchData.phases.Add(pha);

                // Gets the Phase Information
                pha.name = phase.FirstChild["name"].InnerText;
                pha.id = Int32.Parse(phase.FirstChild["id"].InnerText);
                pha.abbreviation = phase.FirstChild["abbreviation"].InnerText;

                // Gets all matches information
                XmlNode matches_nodes = phase.FirstChild["matches"];
                // Each child of "matches" becomes a MatchItemModel. Unlike the team fields, these
                // values are read without IsEmpty checks, and the date is read with the current
                // culture's rules.
                foreach (XmlNode item in matches_nodes.ChildNodes)
                {
                    MatchItemModel m = new MatchItemModel();
                    m.id = Int32.Parse(item["id"].InnerText);
                    m.location_name = item["locationname"].InnerText;
                    m.localtion_city = item["locationcity"].InnerText;
                    m.number = item["number"].InnerText;
                    m.team_guest = item["teamguest"].InnerText;
                    m.team_home = item["teamhome"].InnerText;
                    m.date_time = Convert.ToDateTime(item["datetime"].InnerText);

                    // Add Officials
                    XmlNode officialslist = item["officials"];
                    // Only position, role and names are read for match officials. They are added
                    // to the match's officials list, never to home_team_officials or
                    // away_team_officials.
                    foreach (XmlNode official in officialslist.ChildNodes)
                    {
                        OfficialModel off = new OfficialModel();
                        off.position = official["position"].InnerText;
                        off.role = Translate.Trans_Role(official["role"].InnerText);
                        if (official["person"]["firstname"].IsEmpty == false)
                            off.first_name = official["person"]["firstname"].InnerText;
                        if (official["person"]["lastname"].IsEmpty == false)
                            off.last_name = official["person"]["lastname"].InnerText;

                        // Add Officials
                        m.officials.Add(off);
                    }

                    pha.matches.Add(m);

                }
            }


            match = null;

            // The returned model lists teams and phases in the order their elements appear in the
            // XML.
            return matchData;
        }

    }
}
