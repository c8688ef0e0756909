using System.Data.Common;

namespace TrackingControl.Database
{
    //共通部
    interface IDbAccessInterface
    {
        //DB接続作成
        DbConnection getConnDB();

        //バックアップDB接続作成
        DbConnection getConnImportDB(string path);

        //SQL実行(DataReader)
        DbDataReader runSql(DbConnection connDB, string sqlStr);

        //SQL実行(Non Query)
        int runSqlNonQuery(DbConnection connDB, string sqlStr);

        //DBファイルバックアップ
        bool setUpdateConnDB();
    }
}
