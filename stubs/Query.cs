// Replacement for the SysaTro framework (SysaTro.Lib.Data.Query, SysaTro.Lib.Data.Abstractions.Pagination):
// the query model the repositories read, and the paging they hand to PaginationAsync.
using System.Collections.Generic;
using SysaTro.Lib.Data.Abstractions.Pagination;

namespace SysaTro.Lib.Data.Abstractions.Pagination
{
    public enum SortType
    {
        Asc,
        Desc
    }

    /// <summary>A sort on a property of the query's root entity, by name.</summary>
    public class Sort
    {
        public string OrderBy { get; set; }
        public SortType Type { get; set; }
    }

    public class Paging
    {
        public Paging(int index, int size)
        {
            Index = index;
            Size = size;
        }

        public int Index { get; set; }
        public int Size { get; set; }
        /// <summary>When not empty, replaces the query's own order.</summary>
        public List<Sort> OrderBy { get; set; } = new List<Sort>();
        /// <summary>The row count before paging, set by PaginationAsync.</summary>
        public long TotalCount { get; set; }
    }
}

namespace SysaTro.Lib.Data.Query
{
    public enum ExportMode
    {
        Select,
        Custom,
        Client,
        OriginalAll,
        AllExcel
    }

    public class QueryExportModel
    {
        public ExportMode Mode { get; set; }
        /// <summary>The most rows an export may hold.</summary>
        public int MaxCount { get; set; } = 10000;
    }

    public class QueryModel
    {
        public int PageIndex { get; set; } = 1;
        public int PageSize { get; set; } = 15;
        public List<Sort> Sort { get; set; } = new List<Sort>();
        public bool IsPaging { get; set; } = true;
        public bool IsExport { get; set; }
        public QueryExportModel Export { get; set; } = new QueryExportModel();
        public long ExportCount { get; set; }
        public bool IsOutOfExportCountLimit => ExportCount > Export.MaxCount;
        public long TotalCount { get; set; }

        public Paging Paging() => new Paging(PageIndex, PageSize) { OrderBy = Sort ?? new List<Sort>() };
    }
}
