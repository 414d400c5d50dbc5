/*
 * Groups the report table's rows by date range and type, and returns one JSON object per group
 * that holds that group's name, parent and amount rows. The outer query lists each distinct
 * combination of from_date, to_date and type. getDetails then runs a filtered query for each
 * combination while the outer reader stays open.
 */
using Newtonsoft.Json.Linq;
using System;
using System.Data.SQLite;

namespace SolveVan.PostObjects
{
    class PostReportObjects
    {
        DBManipulation manipulation;
        internal PostReportObjects(DBManipulation manipulation)
        {
            this.manipulation = manipulation;
        }

        internal JArray generate_post_report()
        {
            JArray jArray = new JArray();
            // Dates are cast to text so the grouped values can be passed back unchanged as string
            // filters to getDetails.
            string query = "SELECT CAST(from_date as varchar) from_date,CAST(to_date as varchar) to_date,type FROM " + Variables.tb_report_12 + " GROUP BY from_date,to_date,type ";
            SQLiteDataReader reader = manipulation.execute_query(query, null, "AND");
            if (reader.HasRows)
            {
                while (reader.Read())
                {
                    JObject jObject = new JObject();
                    jObject["from_date"] = reader["from_date"].ToString();
                    jObject["to_date"] = reader["to_date"].ToString();
                    jObject["type"] = reader["type"].ToString();

                    // Takes the three values again from the current row, so the detail query
                    // matches exactly this group.
                    jObject["values"] = getDetails(reader["from_date"].ToString(), reader["to_date"].ToString(), reader["type"].ToString());

                    jArray.Add(jObject);
                }
            }
            reader.Close();
            return jArray;
        }

        private JArray getDetails(string from_date, string to_date, string type)
        {
            JArray jArray = new JArray();
            // Each filter value passes through sql_text before it is spliced into its quoted
            // literal.
            string query = "SELECT name,parent,main_amt,sub_amt FROM " + Variables.tb_report_12 + " WHERE type='" + sql_text(type) + "' AND from_date='" + sql_text(from_date) + "' AND to_date='" + sql_text(to_date) + "'";
            SQLiteDataReader reader = manipulation.execute_query(query, null, "AND");
            if (reader.HasRows)
            {
                while (reader.Read())
                {
                    JObject jObject = new JObject();
                    jObject["name"] = reader["name"].ToString();
                    jObject["parent"] = reader["parent"].ToString();
                    jObject["main_amt"] = reader["main_amt"].ToString();
                    jObject["sub_amt"] = reader["sub_amt"].ToString();

                    jArray.Add(jObject);
                }
            }
            reader.Close();
            return jArray;
        }

        /// <summary>
        /// Doubles each single quote so the text cannot end its literal early; a null value is
        /// returned as null.
        /// </summary>
        private static string sql_text(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }


        private void error(String msg, String content)
        {
            AppError.error("ACPY " + msg, content);
        }

    }
}
