/*
 * Reads one authority's id and level from the reader's current row, which the caller must have
 * positioned already.
 */
using System;
using System.Data.Common;

namespace TrackingControl.Common.Model
{
    public class MUserAuthority
    {
        public int id;
        public int authority_level;

        public MUserAuthority(DbDataReader dataReader)
        {
            id = Convert.ToInt32(dataReader["m_user_authority_id"]);
            authority_level = Convert.ToInt32(dataReader["authority_level"]);
        }
    }
}
