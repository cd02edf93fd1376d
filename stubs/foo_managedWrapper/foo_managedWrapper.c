/*
 * Stand-in for foobar2000 and the native side of its SDK, which the C# wrapper calls through
 * DllImport. It is not the player: it keeps the host's state (registered services with reference
 * counts, track handles, file infos, configuration strings, the console) and answers from it.
 * The calls marked "host side" are what foobar2000 itself does; the wrapper never calls them.
 */
#include <stdbool.h>
#include <stdio.h>
#include <stdlib.h>
#include <string.h>
#include <strings.h>

typedef struct { unsigned char bytes[16]; } GUID;

enum { CONTEXT_MENU_ITEM, MAINMENU_COMMANDS, MAINMENU_GROUP, METADB_HANDLE };

/* A service, or a track handle; a slot (service pointer) holds one reference to it. */
struct record
{
	int refs;
	int kind;
	struct record* next; /* in the registry */
	GUID guid, parent;
	unsigned priority;
	char* text; /* a name, or a track's path */
	double length; /* a track's length in seconds */
};

static struct record* registry;
static int references; /* held by all slots together */

static struct record* acquire(struct record* r)
{
	if (r)
	{
		__atomic_add_fetch(&r->refs, 1, __ATOMIC_SEQ_CST);
		__atomic_add_fetch(&references, 1, __ATOMIC_SEQ_CST);
	}
	return r;
}

int host_references(void) /* host side */
{
	return references;
}

static void release(struct record* r)
{
	if (!r)
		return;
	__atomic_sub_fetch(&references, 1, __ATOMIC_SEQ_CST);
	if (__atomic_sub_fetch(&r->refs, 1, __ATOMIC_SEQ_CST) == 0)
	{
		free(r->text);
		free(r);
	}
}

static struct record* new_record(int kind, const char* text)
{
	struct record* r = calloc(1, sizeof *r);
	r->kind = kind;
	r->text = strdup(text);
	return acquire(r);
}

/* The registry takes over the caller's reference. */
static void add_service(struct record* r)
{
	struct record** p = &registry;
	while (*p)
		p = &(*p)->next;
	*p = r;
}

static void remove_service(struct record* r)
{
	for (struct record** p = &registry; *p; p = &(*p)->next)
		if (*p == r)
		{
			*p = r->next;
			release(r);
			return;
		}
}

void* new_opr(unsigned size)
{
	return malloc(size < sizeof(void*) ? sizeof(void*) : size);
}

void delete_opr(void* p)
{
	free(p);
}

struct record** construct(struct record** slot)
{
	*slot = NULL;
	return slot;
}

struct record** mycopy(struct record** slot, struct record** src)
{
	*slot = acquire(*src);
	return slot;
}

void delete_obj(struct record** slot, unsigned flags)
{
	release(*slot);
	if (flags & 1)
		free(slot);
}

struct record* get_ptr(struct record** slot)
{
	return *slot;
}

bool isInitialised(void)
{
	return true;
}

/* Console: printed, and kept for the host to read. */
static char* console;
static size_t console_length;

static void console_print(const char* mark, const char* text)
{
	size_t n = strlen(mark) + strlen(text) + 1;
	console = realloc(console, console_length + n + 1);
	sprintf(console + console_length, "%s%s\n", mark, text);
	fputs(console + console_length, stdout);
	fflush(stdout);
	console_length += n;
}

void cm_Write(const char* text)
{
	console_print("", text);
}

void cm_Warning(const char* text)
{
	console_print("WARNING: ", text);
}

void cm_Error(const char* text)
{
	console_print("ERROR: ", text);
}

const char* console_text(void) /* host side */
{
	return console ? console : "";
}

/* Enumerating the registered services of one kind. */
struct enumerator
{
	int kind;
	int index;
};

struct enumerator* service_enumerator_new(int kind)
{
	struct enumerator* e = calloc(1, sizeof *e);
	e->kind = kind;
	return e;
}

void service_enumerator_delete(struct enumerator* e)
{
	free(e);
}

bool service_enumerator_has_next(struct enumerator* e, struct record** slot)
{
	int n = 0;
	for (struct record* r = registry; r; r = r->next)
		if (r->kind == e->kind && n++ == e->index)
		{
			release(*slot);
			*slot = acquire(r);
			e->index++;
			return true;
		}
	return false;
}

/* The host's own main-menu groups and context-menu items. */
static const struct
{
	const char* name;
	GUID guid;
} standard_groups[] =
{
	{ "File", { { 0x8a, 0xd8, 0x2e, 0xfe, 0xc1, 0x39, 0x4a, 0x49, 0x99, 0xe9, 0xe4, 0xce, 0xd9, 0x2a, 0x75, 0x3d } } },
	{ "View", { { 0x09, 0xce, 0x93, 0xc1, 0xbb, 0x1d, 0x47, 0xc9, 0x8a, 0x7b, 0x1e, 0x16, 0x8f, 0x7d, 0xb0, 0x5d } } },
	{ "Edit", { { 0x65, 0xe5, 0xda, 0xbd, 0x26, 0xde, 0x4c, 0x5c, 0x86, 0xf1, 0x59, 0x89, 0xa9, 0xe5, 0xd9, 0x8e } } },
	{ "Playback", { { 0x5d, 0xbb, 0xdf, 0x28, 0x3c, 0xf3, 0x41, 0xe6, 0x80, 0x73, 0xe6, 0x32, 0x7b, 0x6e, 0x0f, 0x46 } } },
	{ "Library", { { 0xed, 0xb1, 0x90, 0x26, 0x5e, 0x03, 0x4b, 0x89, 0x9a, 0x38, 0x49, 0x5f, 0x56, 0x7b, 0x9c, 0xd9 } } },
	{ "Help", { { 0x0b, 0xc8, 0x7b, 0x53, 0x09, 0x33, 0x4a, 0x41, 0x95, 0x17, 0x36, 0x35, 0x00, 0x39, 0xcd, 0x05 } } },
};

static const char* const standard_items[] = { "Properties", "Open containing folder", "Remove from playlist" };

__attribute__((constructor)) static void start_host(void)
{
	for (size_t i = 0; i < sizeof standard_groups / sizeof *standard_groups; i++)
	{
		struct record* r = new_record(MAINMENU_GROUP, standard_groups[i].name);
		r->guid = standard_groups[i].guid;
		add_service(r);
	}
	for (size_t i = 0; i < sizeof standard_items / sizeof *standard_items; i++)
		add_service(new_record(CONTEXT_MENU_ITEM, standard_items[i]));
}

GUID mainmenu_group_guid(int index)
{
	return standard_groups[index].guid;
}

/* A factory is a slot on the service it registers, registered until the factory is deleted. */
void mynew_mainmenu_commands_factory_impl(struct record** factory)
{
	*factory = new_record(MAINMENU_COMMANDS, "");
	add_service(acquire(*factory));
}

void mydelete_mainmenu_commands_factory_impl(struct record** factory)
{
	remove_service(*factory);
	release(*factory);
}

struct record** new_mainmenu_group_popup_factory(GUID guid, GUID parent, unsigned priority, const char* name)
{
	struct record** factory = malloc(sizeof *factory);
	*factory = new_record(MAINMENU_GROUP, name);
	(*factory)->guid = guid;
	(*factory)->parent = parent;
	(*factory)->priority = priority;
	add_service(acquire(*factory));
	return factory;
}

void delete_factory(struct record** factory, unsigned flags)
{
	mydelete_mainmenu_commands_factory_impl(factory);
	if (flags & 1)
		free(factory);
}

/* Track handles. */
struct record** host_new_metadb_handle(const char* path, double length) /* host side */
{
	struct record** slot = malloc(sizeof *slot);
	*slot = new_record(METADB_HANDLE, path);
	(*slot)->length = length;
	return slot;
}

const char* get_path(struct record* handle)
{
	return handle->text;
}

double get_length(struct record* handle)
{
	return handle->length;
}

/* File info: meta fields, each a name with one or more values. */
struct field
{
	char* name;
	char** values;
	size_t count;
};

struct file_info
{
	struct field* fields;
	size_t count;
};

static struct field* find_field(const struct file_info* info, const char* name)
{
	for (size_t i = 0; i < info->count; i++)
		if (strcasecmp(info->fields[i].name, name) == 0)
			return &info->fields[i];
	return NULL;
}

struct file_info* host_new_file_info(void) /* host side */
{
	return calloc(1, sizeof(struct file_info));
}

void host_file_info_add_value(struct file_info* info, const char* name, const char* value) /* host side */
{
	struct field* f = find_field(info, name);
	if (!f)
	{
		info->fields = realloc(info->fields, (info->count + 1) * sizeof *f);
		f = &info->fields[info->count++];
		f->name = strdup(name);
		f->values = NULL;
		f->count = 0;
	}
	f->values = realloc(f->values, (f->count + 1) * sizeof *f->values);
	f->values[f->count++] = strdup(value);
}

struct file_info* mycopy_file_info(struct file_info* mem, const struct file_info* src)
{
	memset(mem, 0, sizeof *mem);
	for (size_t i = 0; i < src->count; i++)
		for (size_t j = 0; j < src->fields[i].count; j++)
			host_file_info_add_value(mem, src->fields[i].name, src->fields[i].values[j]);
	return mem;
}

void delete_file_info(struct file_info* info, unsigned flags)
{
	for (size_t i = 0; i < info->count; i++)
	{
		for (size_t j = 0; j < info->fields[i].count; j++)
			free(info->fields[i].values[j]);
		free(info->fields[i].values);
		free(info->fields[i].name);
	}
	free(info->fields);
	if (flags & 1)
		free(info);
}

/* The same fields, names in any case and order, each with the same values in the same order. */
bool meta_is_equal(const struct file_info* a, const struct file_info* b)
{
	if (a->count != b->count)
		return false;
	for (size_t i = 0; i < a->count; i++)
	{
		const struct field* f = find_field(b, a->fields[i].name);
		if (!f || f->count != a->fields[i].count)
			return false;
		for (size_t j = 0; j < f->count; j++)
			if (strcmp(f->values[j], a->fields[i].values[j]) != 0)
				return false;
	}
	return true;
}

/* Configuration strings, known to the host by GUID. */
struct cfg_string
{
	char* value;
	GUID guid;
};

struct cfg_string* new_notifying_cfg_string(GUID guid, const char* def)
{
	struct cfg_string* str = malloc(sizeof *str);
	str->value = strdup(def);
	str->guid = guid;
	return str;
}

void delete_notifying_cfg_string(struct cfg_string* str)
{
	free(str->value);
	free(str);
}

const char* Asyncfunc_cfg_string_get_val(struct cfg_string* str)
{
	return str->value;
}
