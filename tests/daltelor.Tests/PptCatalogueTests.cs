using daltelor.Models.Ppt;
using daltelor.ViewModels.Ppt;
using Newtonsoft.Json.Linq;
using Xunit;

namespace daltelor.Tests;

/// <summary>The bundled PPT template catalogue as the PPT pages' view models read it.</summary>
public class PptCatalogueTests
{
    [Fact]
    public void CatalogueFillsAllTemplatesHotTemplatesAndEveryTypeList()
    {
        var vm = new CommonViewModel();
        Assert.Equal(12, vm.hotTemplateList.Count);
        Assert.Equal(vm.templateList.Take(12).Select(t => t.id), vm.hotTemplateList.Select(t => t.id));

        // list N holds the templates of type code 2^(N-1)
        var lists = new[] { vm.templateTypeData1List, vm.templateTypeData2List, vm.templateTypeData3List,
            vm.templateTypeData4List, vm.templateTypeData5List, vm.templateTypeData6List,
            vm.templateTypeData7List, vm.templateTypeData8List, vm.templateTypeData9List };
        for (int n = 0; n < lists.Length; n++)
        {
            string data = (string)typeof(PptCommonDate).GetField("templateType" + (1 << n) + "Datas")!.GetValue(null)!;
            Assert.Equal(JArray.Parse(data).Select(t => (string)t["id"]), lists[n].Select(t => t.id));
        }

        // the other two PPT pages read the same catalogue
        var template = new PptTemplateViewModel();
        var document = new PptDocumentViewModel();
        Assert.Equal(vm.templateList.Select(t => t.id), template.templateList.Select(t => t.id));
        Assert.Equal(vm.templateTypeData9List.Select(t => t.id), document.templateTypeData9List.Select(t => t.id));
    }
}
