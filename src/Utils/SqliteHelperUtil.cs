/*
 * Stores writing-model records in a local SQLite file through one shared instance that holds a
 * single open connection. initDb must run first. It opens MyDatabase.db and creates the
 * writing_model_info table if it is absent, and every other method depends on that connection. The
 * text and conditions fields are stored as UTF-8 encoded as Base64 on both insert and update. They
 * are decoded again when rows are read back, newest first, and isSaveModel encodes its text the
 * same way so that its comparison can match.
 */
using daltelor.Models;
using System.Collections.Generic;
using System.Data.SQLite;
using System;
using System.Text;

namespace daltelor.Utils
{
    public class SqliteHelperUtil
    {
        private static readonly SqliteHelperUtil instance;
        static SqliteHelperUtil() { instance = new SqliteHelperUtil(); }
        /// <summary>
        /// Stays null until ConnectToDatabase runs; every command in this class is built on it.
        /// </summary>
        SQLiteConnection m_dbConnection = null;

        private SqliteHelperUtil(){
            
        }        

        public static SqliteHelperUtil Instance{
            get { return instance; }
        }

        public void initDb()
        {
            // Order matters: the table can only be created once the connection is open.
            CreateNewDatabase();
            ConnectToDatabase();
            CreateTable();
        }

        void CreateNewDatabase()
        {
        }

        void ConnectToDatabase()
        {
            // A relative Data Source resolves against the process's current working directory, and
            // SQLite creates the file there if it does not exist.
            m_dbConnection = new SQLiteConnection("Data Source=MyDatabase.db;Version=3;");
            m_dbConnection.Open();
        }

        void CreateTable()
        {
            // SQLite assigns writeId through AUTOINCREMENT, so insertModel leaves it out. illegal
            // is kept as an INTEGER, 0 or 1.
            string sql = "create table  if not exists writing_model_info (writeId integer primary key AUTOINCREMENT,"+ 
                "promptId TEXT, type INTEGER,createTime TEXT,text TEXT,question TEXT,conditions TEXT,illegal INTEGER)";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.ExecuteNonQuery();
        }

        public void insertModel(WritingModel model)
        {

            string sql = "insert into writing_model_info (promptId,type,createTime,text,question,conditions,illegal) values (";
            sql += "@promptId,";
            sql += "@type,";
            sql += "@createTime,";
            sql += "@text,";
            sql += "@question,";
            sql += "@conditions,";
            sql += "@illegal)";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.Parameters.AddWithValue("@promptId", model.promptId);
            command.Parameters.AddWithValue("@type", model.type);
            command.Parameters.AddWithValue("@createTime", model.createTime);
            // Base64 encoding here must mirror the FromBase64String calls in
            // queryAllWritingModels. question and the other fields are stored as given.
            command.Parameters.AddWithValue("@text", ToBase64String(model.text));
            command.Parameters.AddWithValue("@question", model.question);
            command.Parameters.AddWithValue("@conditions", ToBase64String(model.conditions));
            command.Parameters.AddWithValue("@illegal", model.illegal);
            command.ExecuteNonQuery();
        }


        public void updateModel(WritingModel model)
        {

            string sql = "update writing_model_info set ";
            sql += "promptId=@promptId,";
            sql += "type=@type,";
            sql += "createTime=@createTime,";
            sql += "text=@text,";
            sql += "question=@question,";
            sql += "conditions=@conditions,";
            sql += "illegal=@illegal where ";
            // Only the row whose writeId matches is changed; an id with no row updates nothing and
            // raises no error.
            sql += "writeId=@writeId";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.Parameters.AddWithValue("@promptId", model.promptId);
            command.Parameters.AddWithValue("@type", model.type);
            command.Parameters.AddWithValue("@createTime", model.createTime);
            command.Parameters.AddWithValue("@text", ToBase64String(model.text));
            command.Parameters.AddWithValue("@question", model.question);
            command.Parameters.AddWithValue("@conditions", ToBase64String(model.conditions));
            command.Parameters.AddWithValue("@illegal", model.illegal);
            command.Parameters.AddWithValue("@writeId", model.writeId);
            command.ExecuteNonQuery();
        }

        public void deleteModel(WritingModel model)
        {
            string sql = "delete from writing_model_info where ";
            // Removes the row with this id; an id with no row is a silent no-op.
            sql += "writeId=" + model.writeId;
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.ExecuteNonQuery();
        }

        public bool isSaveModel(WritingModel model)
        {
            string sql = "select * from writing_model_info where ";
            // text is compared in its encoded form because the column holds Base64, while question
            // is compared raw.
            sql += "text=@text and ";
            sql += "question=@question";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            command.Parameters.AddWithValue("@text", ToBase64String(model.text));
            command.Parameters.AddWithValue("@question", model.question);
            SQLiteDataReader reader = command.ExecuteReader();
            // Returns true as soon as one row is found, so several duplicates count the same as
            // one, and no rows gives false.
            while (reader.Read())
            {
                return true;
            }
            return false;
        }



        public List<WritingModel> queryAllWritingModels()
        {
            // Descending writeId puts the most recently inserted row first.
            string sql = "select * from writing_model_info order by writeId desc";
            SQLiteCommand command = new SQLiteCommand(sql, m_dbConnection);
            SQLiteDataReader reader = command.ExecuteReader();
            List<WritingModel> writingModels = new List<WritingModel>();
            while (reader.Read())
            {
                int writeId = int.Parse(reader["writeId"].ToString());
                string text = reader["text"].ToString();
                string question = reader["question"].ToString();
                string conditions = reader["conditions"].ToString();
                string promptId = reader["promptId"].ToString();
                int type = int.Parse(reader["type"].ToString());
                string createTime = reader["createTime"].ToString();
                // illegal is parsed as an int and converted, so any non-zero value becomes true.
                bool illegal = Convert.ToBoolean(int.Parse(reader["illegal"].ToString()));
                
                // text and conditions are decoded back from Base64, and the other fields are
                // passed through as stored.
                WritingModel model = new WritingModel(FromBase64String(text), question, writeId, promptId, type, createTime, illegal, FromBase64String(conditions));
                
                writingModels.Add(model);
            }
            return writingModels;
        }

        // 将原始字符串编码为base64格式
        static string ToBase64String(string originalString)
        {
            // Encodes the string's UTF-8 bytes as Base64, so "hi" becomes "aGk=".
            byte[] bytes = Encoding.UTF8.GetBytes(originalString);
            string base64String = Convert.ToBase64String(bytes);

            return base64String;
        }

        // 将base64格式解码为原始字符串
        static string FromBase64String(string base64String)
        {
            try
            {
                // 将base64格式转换为byte数组
                byte[] decodedBytes = Convert.FromBase64String(base64String);

                // 将byte数组转换为原始字符串
                string originalString = Encoding.UTF8.GetString(decodedBytes);

                return originalString;
            }
            catch
            {
                // Input that is not valid Base64 comes back unchanged, so plain stored text still
                // reads back as itself.
                return base64String;
            }
         
        }


        /// <summary>
        /// Values are 0, 1 and 2 in declaration order.
        /// </summary>
        public enum WritingType{  Writing_Write, Writing_Original, Writing_Document}
    }


}
