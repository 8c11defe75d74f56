/*
 * Extends the base callback with one method that receives a list of reductions for building the
 * view.
 */
using BriraLio.Data.Database.Local.Entities;
using BriraLio.Presentation.ViewModels.Base;
using System.Collections.Generic;

namespace BriraLio.Presentation.ViewModels.Home
{
    public interface ICodePopupPageCallback : IBaseCallback
    {
        void CreateViewForUserReductions(List<Reduction> reductions);
    }
}
