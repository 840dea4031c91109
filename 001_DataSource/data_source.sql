-- The registry of connections that DataSource reads and AddConnection writes. Names need not be
-- unique: a name registered twice resolves to nothing.
create table data_source (
    name varchar(255) not null,
    host varchar(255) not null,
    user varchar(255) not null,
    password varchar(255) not null,
    port int not null,
    catalog varchar(255) not null,
    master varchar(255),
    internet varchar(255),
    intranet varchar(255),
    tag varchar(255)
);
