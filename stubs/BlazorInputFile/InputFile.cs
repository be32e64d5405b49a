// Stand-in for the BlazorInputFile package (not served by the registry), written from the client's
// uses: it hands on to the framework's InputFile and IBrowserFile; Data holds the picked file.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Microsoft.AspNetCore.Components;
using Microsoft.AspNetCore.Components.Forms;
using Microsoft.AspNetCore.Components.Rendering;

namespace BlazorInputFile
{
    public interface IFileListEntry
    {
        string Name { get; }
        long Size { get; }
        string Type { get; }
        DateTime LastModified { get; }
        Stream Data { get; }
        event EventHandler OnDataRead;
    }

    public class FileListEntry : IFileListEntry
    {
        public string Name { get; init; }
        public long Size { get; init; }
        public string Type { get; init; }
        public DateTime LastModified { get; init; }
        public Stream Data { get; init; }
        public event EventHandler OnDataRead;

        internal void RaiseDataRead() => OnDataRead?.Invoke(this, EventArgs.Empty);
    }

    public class InputFile : ComponentBase
    {
        public const long MaxFileSize = 50 * 1024 * 1024;

        [Parameter] public EventCallback<IFileListEntry[]> OnChange { get; set; }
        [Parameter(CaptureUnmatchedValues = true)] public Dictionary<string, object> UnmatchedParameters { get; set; }

        protected override void BuildRenderTree(RenderTreeBuilder builder)
        {
            builder.OpenComponent<Microsoft.AspNetCore.Components.Forms.InputFile>(0);
            builder.AddMultipleAttributes(1, UnmatchedParameters?.Where(a => a.Key != "AllowedExtensions"));
            builder.AddAttribute(2, "OnChange", EventCallback.Factory.Create<InputFileChangeEventArgs>(this, HandleChange));
            builder.CloseComponent();
        }

        private async Task HandleChange(InputFileChangeEventArgs e)
        {
            var entries = new List<IFileListEntry>();
            foreach (var file in e.GetMultipleFiles(int.MaxValue))
            {
                var data = new MemoryStream();
                // Each file is copied whole into memory before OnChange is raised, and
                // OpenReadStream throws for one larger than MaxFileSize; in the BlazorInputFile
                // package, Data streams from the browser only as it is read.
                await file.OpenReadStream(MaxFileSize).CopyToAsync(data);
                data.Position = 0;
                var entry = new FileListEntry { Name = file.Name, Size = file.Size, Type = file.ContentType, LastModified = file.LastModified.DateTime, Data = data };
                entries.Add(entry);
                entry.RaiseDataRead();
            }
            await OnChange.InvokeAsync(entries.ToArray());
        }
    }
}
