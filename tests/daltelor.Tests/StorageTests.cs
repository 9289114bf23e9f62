/*
 * Round-trips one writing through the SQLite store: it is inserted, read back through the works
 * list, updated by writeId and deleted.
 */
using daltelor.Models;
using daltelor.Utils;
using daltelor.ViewModels;
using Xunit;

namespace daltelor.Tests;

/// <summary>My works: a writing saved through SqliteHelperUtil and listed by WorksViewModel.</summary>
public class StorageTests
{
    [Fact]
    public void SavedWritingIsListedFoundUpdatedAndDeleted()
    {
        // Called before any other store method; the rest of the test depends on it.
        SqliteHelperUtil.Instance.initDb();
        // A GUID makes the question unique, so isSaveModel starts false even when the database
        // holds other works, and the final check finds only this run's row.
        string question = "年度总结 " + Guid.NewGuid();
        var model = new WritingModel { text = "第一行\n第二行|", question = question, promptId = "196", type = 0,
            createTime = "2026-12-13 10:00:00", conditions = "岗位|工作内容" };

        Assert.False(SqliteHelperUtil.Instance.isSaveModel(model));
        SqliteHelperUtil.Instance.insertModel(model);
        Assert.True(SqliteHelperUtil.Instance.isSaveModel(model));

        // newest first, every field read back as written
        WritingModel saved = new WorksViewModel().workDatas.First();
        // illegal is expected to read back as false because the model never sets it.
        Assert.Equal((model.text, model.question, model.promptId, model.type, model.createTime, model.conditions, false),
            (saved.text, saved.question, saved.promptId, saved.type, saved.createTime, saved.conditions, saved.illegal));

        saved.text = "改过的内容";
        SqliteHelperUtil.Instance.updateModel(saved);
        // The lookup goes through writeId, which saved carries from the read, so the update must
        // have changed the stored row and not added a new one.
        Assert.Equal("改过的内容", SqliteHelperUtil.Instance.queryAllWritingModels().Single(w => w.writeId == saved.writeId).text);

        SqliteHelperUtil.Instance.deleteModel(saved);
        Assert.DoesNotContain(SqliteHelperUtil.Instance.queryAllWritingModels(), w => w.question == question);
    }
}
