/*
 * Declares five named outcomes, ParentRowRead, LeafRowRead, EndParentRowRead, NoMoreRow and Fail;
 * the file holds no logic.
 */
using NDepend.CodeModel;
using NDepend.CodeQuery;
using IxlaVel.Helpers;
using NDepend.Issue;
using NDepend.TechnicalDebt;
using NDepend.DataProviders.CQlinq.Model;

namespace IxlaVel.Helpers
{
    enum ReadRowResult
    {
        ParentRowRead,
        LeafRowRead,
        EndParentRowRead,
        NoMoreRow,
        Fail
    }
}
